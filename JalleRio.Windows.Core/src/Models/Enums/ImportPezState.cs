/*
 * States of a Pez import, from start through conflict and import to finish.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum ImportPezState
    {
        Started,

        Failed,

        Open,

        Cancel,

        Conflict,

        Import,

        Finished,
    }
}
