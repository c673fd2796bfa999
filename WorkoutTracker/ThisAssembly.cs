/// <summary>
/// Exposes Git build metadata (dirty flag, branch, commit hashes, commit count, tags) and two
/// version triples as compile-time constants, nested so callers read them as ThisAssembly.Git
/// members.
/// </summary>
class ThisAssembly
{
    public class Git
    {
        public const bool IsDirty = false;
        /// <summary>
        /// Text form of IsDirty, for use where a string is needed.
        /// </summary>
        public const string IsDirtyString = "false";
        public const string Branch = "release-4.7.0-sr2.1";
        public const string Commit = "333e71c12";
        public const string Sha = "333e71c1225a7c529e1946dff5769dad44b44b84";
        public const string Commits = "463";
        public const string Tag = "release-4.7.0-sr2.1";
        public const string BaseTag = "release-4.7.0-sr2.1";

        public class BaseVersion
        {
            public const string Major = "4";
            public const string Minor = "7";
            public const string Patch = "0";
        }

        public class SemVer
        {
            public const string Major = "4";
            public const string Minor = "7";
            /// <summary>
            /// Patch equals the Commits count rather than BaseVersion.Patch.
            /// </summary>
            public const string Patch = "463";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "File";
        }
    }
}
