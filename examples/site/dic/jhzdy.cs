<?xml version="1.0" encoding="utf-8"?>
<items>
  <item><item_text>jhzdy1</item_text></item>
  <item><item_text>jhzdy2</item_text></item>
  <item><item_text>jhzdy3</item_text></item>
  <item><item_text>jhzdy4</item_text></item>
  <item><item_text>jhzdy5</item_text></item>
</items>
