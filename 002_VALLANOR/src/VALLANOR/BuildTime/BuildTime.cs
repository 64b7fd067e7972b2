namespace VALLANOR.BuildTime
{
    public static class BuildTime
    {
        /// <summary>
        /// Const values are inlined into referencing assemblies, which need recompiling after
        /// changes.
        /// </summary>
        public const string BUILD_TIME = "2025/11/11  8:38:52.73";
    }
}
