/*
 * Defines a public ModuleSettingsBase subclass that adds only an empty parameterless constructor.
 */
using DotNetNuke.Entities.Modules;

namespace Bravatia.Modules.LastModified {
    /// Summary description for ModuleSettingsBase.
    public class LastModifiedModuleSettingsBase : ModuleSettingsBase {

        #region Constructors
        public LastModifiedModuleSettingsBase() {
        }
        #endregion
    }
}
