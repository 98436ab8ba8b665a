/*
 * Declares an exception type with only a parameterless constructor and no added members.
 */
using System;

namespace NorbeTia.Utils.Migration.Migrator
{
    public class NotEnoughSpaceForMigrationException : Exception
    {
        public NotEnoughSpaceForMigrationException()
        {
        }
    }
}
