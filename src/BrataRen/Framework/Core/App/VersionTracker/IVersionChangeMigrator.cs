/*
 * A versioned migration step that runs when the app moves from one version to another.
 */
namespace BrataRen.Framework.Core.App.VersionTracker
{
    /// <summary>
    /// A migrator applies to one FromVersion to ToVersion pair and is tracked by MigratorKey.
    /// Backup comes first, so that Rollback has saved data to restore when Migrate reports failure
    /// by returning false. Destroy releases the object afterwards.
    /// </summary>
    public interface IVersionChangeMigrator
    {
        /// <summary>
        /// Previos version that migration is affected to.
        /// </summary>
        /// <returns>Previous version of the application.</returns>
        string FromVersion { get; }

        /// <summary>
        /// Target version that migration is affected to.
        /// </summary>
        /// <returns>Target version of the application.</returns>
        string ToVersion { get; }

        /// <summary>
        /// Key for tracking the status of <see cref="IVersionChangeMigrator"/>
        /// </summary>
        string MigratorKey { get; }

        /// <summary>
        /// Backup of all data required for running stage.
        /// </summary>
        void Backup();

        /// <summary>
        /// Move data from previous version to target version.
        /// </summary>
        /// <returns>True if everything goes well.</returns>
        bool Migrate();

        /// <summary>
        /// Restore backup data for the run stage.
        /// </summary>
        void Rollback();

        /// <summary>
        /// Destroys the object.
        /// </summary>
        void Destroy();
    }
}
