// au.ns and StringCodec.Decode are the pages' names for the project's own hidden-string call (005 TextCodec).
static class au
{
    internal static string ns(string value) { return TextCodec.FromBase64Unicode(value); }
}

static class StringCodec
{
    internal static string Decode(string value) { return TextCodec.FromBase64Unicode(value); }
}
