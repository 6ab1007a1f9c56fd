namespace BrataRen.Framework.Services.Analytics
{
    public static class ConfigOptions
    {
        public static readonly int None = 0; // meaningless, but helps with auto-formatting after editing
        public static readonly int Required = 1; // the option must be provided
        public static readonly int Nullable = 1 << 1; // a null value is allowed (if allowed)
    }
}
