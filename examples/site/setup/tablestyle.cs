<?xml version="1.0" encoding="utf-8"?>
<styles>
  <style><name>tablestyle1</name></style>
  <style><name>tablestyle2</name></style>
  <style><name>tablestyle3</name></style>
  <style><name>tablestyle4</name></style>
  <style><name>tablestyle5</name></style>
  <style><name>tablestyle6</name></style>
</styles>
