/*
 * Partial counterpart to the generated Settings class, adding a constructor and two event handlers
 * that do nothing.
 */
namespace Valmebex.Correlators.Entities.Properties {

    internal sealed partial class Settings {

        public Settings() {
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
