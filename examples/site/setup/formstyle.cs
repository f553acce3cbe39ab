<?xml version="1.0" encoding="utf-8"?>
<styles>
  <style><name>formstyle1</name></style>
  <style><name>formstyle2</name></style>
  <style><name>formstyle3</name></style>
  <style><name>formstyle4</name></style>
  <style><name>formstyle5</name></style>
  <style><name>formstyle6</name></style>
</styles>
