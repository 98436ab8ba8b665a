/*
 * Imports one converted lorvino folder from a temporary path into the user's store. It loads and
 * converts the lorvino XML, then builds a descriptor with the given title. It adjusts that
 * descriptor against any stored lorvino with the same Lid or Oid. Finally it completes the import
 * without treating the lorvino as new, without checking fonts, and ignoring missing media.
 */
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Migration;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using System.Threading.Tasks;

namespace NorbeTia.Utils.Migration
{

    public class PezStructureMigrationSession : IPezStructureMigrationSession
    {
        private readonly string temporaryPath;
        private readonly IPezStructureImporter pezStructureImporter;
        private readonly ILorvinoStore lorvinoStore;

        public PezStructureMigrationSession(ILorvinoStore lorvinoStore, IPezStructureImporter pezStructureImporter, string temporaryPath)
        {
            this.temporaryPath = temporaryPath;
            this.pezStructureImporter = pezStructureImporter;
            this.lorvinoStore = lorvinoStore;
        }

        public async Task Import(string title)
        {
            LorvinoDescriptor importDescriptor = null;
            // The convert result is passed on to both the descriptor update and FinalizeImport.
            var convertResult = pezStructureImporter.LoadAndConvertLorvinoXml(temporaryPath);
            importDescriptor = pezStructureImporter.LoadAndUpdateLorvinoDescriptor(temporaryPath, convertResult, title, true);

            // The Lid and Oid must be settled before FinalizeImport writes the descriptor into the
            // store.
            SetParametersIfAlreadyExists(importDescriptor);

            var importSettings = new PezStructureImporterSettings
            {
                AsNew = false,
                CheckForMissingFonts = false,
                IgnoreMissingMedia = true
            };

            await pezStructureImporter.FinalizeImport(temporaryPath, convertResult, importDescriptor, importSettings);
        }

        /// <summary>
        /// Example: with Lid "a", Oid "x" and title "T", where the store already holds Lid "a" and
        /// Oid "x", the result is a new Lid, a null Oid and the title "Migrated - T". With no
        /// match, a non-null Oid just sets ForceSynchronization.
        /// </summary>
        public void SetParametersIfAlreadyExists(LorvinoDescriptor migrationLorvinoDescriptor)
        {
            var currentUserLorvinoOnSameLid = lorvinoStore.GetByLidOrOid(migrationLorvinoDescriptor.Lid, migrationLorvinoDescriptor.Oid);
            if (currentUserLorvinoOnSameLid == null)
            {
                if (migrationLorvinoDescriptor.Oid != null)
                {
                    migrationLorvinoDescriptor.ForceSynchronization = true;
                }

                return;
            }

            // A null Lid is never regenerated, even when the stored lorvino's Lid is also null.
            if (migrationLorvinoDescriptor.Lid != null && currentUserLorvinoOnSameLid.Lid == migrationLorvinoDescriptor.Lid) //generate new Lid
            {
                migrationLorvinoDescriptor.Lid = lorvinoStore.GenerateNewUniqueLid();
            }

            if (migrationLorvinoDescriptor.Oid != null && currentUserLorvinoOnSameLid.Oid == migrationLorvinoDescriptor.Oid)
            {
                // Clearing the Oid makes this a local copy; the early return keeps it from being
                // forced to synchronize.
                migrationLorvinoDescriptor.Oid = null;
                migrationLorvinoDescriptor.Title = "Migrated - " + migrationLorvinoDescriptor.Title;
                return;
            }

            // Reached when the stored lorvino shares only the Lid or has a different Oid, so a
            // synced migrated lorvino still synchronizes.
            if (migrationLorvinoDescriptor.Oid != null)
            {
                migrationLorvinoDescriptor.ForceSynchronization = true;
            }
        }
    }
}
