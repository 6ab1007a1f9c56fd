/*
 * Migrator for a version pair that needs no data changes: backup, rollback and destroy do nothing,
 * and Migrate always reports success.
 */
namespace BrataRen.Framework.Core.App.VersionTracker
{
    public class EmptyVersionChangeMigrator : AbstractVersionChangeMigrator
    {
        public EmptyVersionChangeMigrator(string i_fromVersion, string i_toVersion) : base(i_fromVersion, i_toVersion)
        {
        }

        public override void Backup()
        {
        }

        public override bool Migrate()
        {
            return true;
        }

        public override void Rollback()
        {
        }

        public override void Destroy()
        {
        }
    }
}
