/*
 * Abstract base for application data updaters: it keeps the preferences storage and font updater
 * passed to its constructor in protected fields for subclasses, and leaves both the ordinary
 * update pass and the pass that needs authentication for subclasses to define.
 */
namespace JalleRio.Windows.Core.Utils
{
  using System.Threading.Tasks;
  using JalleRio.Windows.Common.Interfaces;
  using JalleRio.Windows.Core.Interfaces;
  using JalleRio.Windows.Core.Interfaces.Font;

  public abstract class ApplicationDataUpdater : IApplicationDataUpdater
  {
    protected readonly IPreferencesDataStorage preferencesDataStorage;
    protected readonly IFontUpdater fontUpdater;

    public ApplicationDataUpdater(
      IPreferencesDataStorage preferencesDataStorage,
      IFontUpdater fontUpdater)
    {
      this.preferencesDataStorage = preferencesDataStorage;
      this.fontUpdater = fontUpdater;
    }
    
    public abstract Task UpdateDataAsync();

    public abstract Task UpdateDataThatRequiresAuthenticationAsync();
  }
}
