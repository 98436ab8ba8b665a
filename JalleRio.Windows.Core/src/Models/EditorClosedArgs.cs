/*
 * Event data holding the closed editor window's id and its descriptor; both are set once in the
 * constructor and have no setters.
 */
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Models
{
    public class EditorClosedArgs
    {
        public EditorClosedArgs(string id, LorvinoDescriptor descriptor)
        {
            WindowId = id;
            LorvinoDescriptor = descriptor;
        }

        public string WindowId { get; }
        public LorvinoDescriptor LorvinoDescriptor { get; }
    }
}
