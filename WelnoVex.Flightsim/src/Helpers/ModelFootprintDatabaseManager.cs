using System;
using Volante;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Helpers {
    /// <summary>
    /// Static wrapper around one Volante database that stores model footprints indexed by Guid.
    /// </summary>
    public static class ModelFootprintDatabaseManager {
        private static String databasePath = FSEnvironment.GlobalFolder + "\\MFDB.dbs";
        /// <summary>
        /// Open replaces this instance, so Open must run before Get, Put or Count touch dbRoot.
        /// </summary>
        private static IDatabase db = DatabaseFactory.CreateDatabase();
        private static FSModelFootprintDbRoot dbRoot;
        /// <summary>
        /// Counts puts since the last automatic commit; it is reset on Open and after every commit
        /// it triggers.
        /// </summary>
        private static int putCount;

        public static void Open () {
            putCount = 0;
            db = DatabaseFactory.CreateDatabase();
            db.Open(databasePath);
            dbRoot = null;
            // An existing database keeps its root; a new file gets a root with both Guid indexes,
            // committed straight away so the next open finds them.
            if ( db.Root != null ) {
                dbRoot = (FSModelFootprintDbRoot)db.Root;
            } else {
                dbRoot = new FSModelFootprintDbRoot();
                dbRoot.GuidIndex = db.CreateIndex<Guid, FSModelFootprint>(IndexType.Unique);
                dbRoot.GuidFieldIndex = db.CreateFieldIndex<Guid, FSModelFootprint>("Guid", IndexType.Unique);
                db.Root = dbRoot;
                db.Commit();
            }
            
        }

        public static void Commit () {
            db.Commit();
        }

        public static void Close () {
            // Commits before closing so puts that have not reached the 100-put batch commit are
            // not lost.
            if ( db.IsOpened ) {
                db.Commit();
                db.Close();
            }
        }

        /// <summary>
        /// Finds the specified model footprint based on Guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static FSModelFootprint Get ( Guid guid ) {
            return dbRoot.GuidIndex.Get(guid);
        }

        /// <summary>
        /// Gets the number of model footprints currently stored
        /// </summary>
        public static int Count { get { return dbRoot.GuidIndex.Count; } }

        /// <summary>
        /// Inserts the specified object into the database. Returns true on success, false of not
        /// </summary>
        /// <param name="footprint">The footprint to be added</param>
        /// <returns>true on success, false if the footprint already exists</returns>
        public static bool Put ( FSModelFootprint footprint ) {
            // A Guid already present is refused without raising FootprintAdded or counting a put.
            if ( Get ( footprint.Guid ) != null ) return false;
            // The event fires before the footprint is stored, so a handler cannot yet find it with
            // Get, and it always gets a null sender.
            if ( FootprintAdded != null ) FootprintAdded ( null, EventArgs.Empty );
            dbRoot.GuidIndex.Put(footprint.Guid, footprint);
            putCount++;
            // Commits once every 100 puts; for example the 100th put commits and the count goes
            // back to 0, and puts 101 to 199 stay uncommitted until the next batch, Commit or
            // Close.
            if ( (putCount % 100) == 0 ) {
                db.Commit();
                putCount = 0;
            }
            return true;
        }

        /// <summary>
        /// Removes the specified footprint from the database
        /// </summary>
        /// <param name="footprint">model footprint to remove</param>
        /// <returns>true on scuccess, or false if there is no such model footprint</returns>
        public static bool Remove ( FSModelFootprint footprint ) {
            if ( Get ( footprint.Guid ) == null ) return false;
            // Removal is not counted toward the batch commit and stays uncommitted until Commit,
            // Close or a later batch commit.
            dbRoot.GuidIndex.RemoveKey(footprint.Guid);
            return true;
        }

        public static bool AddOrReplace ( FSModelFootprint footprint) {
            // Any existing entry with the same Guid is removed first so the put replaces it; this
            // always returns true.
            if ( Get ( footprint.Guid ) != null ) dbRoot.GuidIndex.RemoveKey(footprint.Guid);
            if ( FootprintAdded != null ) FootprintAdded ( null, EventArgs.Empty );
            dbRoot.GuidIndex.Put(footprint.Guid, footprint);
            putCount++;
            if ( (putCount % 100) == 0 ) {
                db.Commit();
                putCount = 0;
            }
            return true;
        }

        public static EventHandler FootprintAdded;
    }
}
