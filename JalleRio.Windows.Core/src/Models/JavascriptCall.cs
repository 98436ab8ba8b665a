/*
 * Holds a script string. ToString returns that string unchanged, or null if Code was never set.
 */
namespace JalleRio.Windows.Core.Models
{
    public class JavascriptCall
    {
        public string Code { get; set; }

        public override string ToString() => Code;
    }
}
