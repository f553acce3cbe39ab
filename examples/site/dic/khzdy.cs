<?xml version="1.0" encoding="utf-8"?>
<items>
  <item><item_text>khzdy1</item_text></item>
  <item><item_text>khzdy2</item_text></item>
  <item><item_text>khzdy3</item_text></item>
  <item><item_text>khzdy4</item_text></item>
  <item><item_text>khzdy5</item_text></item>
</items>
