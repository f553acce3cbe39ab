<?xml version="1.0" encoding="utf-8"?>
<items>
  <item><item_text>lxrzdy1</item_text></item>
  <item><item_text>lxrzdy2</item_text></item>
  <item><item_text>lxrzdy3</item_text></item>
  <item><item_text>lxrzdy4</item_text></item>
  <item><item_text>lxrzdy5</item_text></item>
</items>
