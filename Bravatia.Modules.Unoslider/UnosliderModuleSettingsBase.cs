/*
 * Settings base for the module; adds nothing to ModuleSettingsBase.
 */
using DotNetNuke.Entities.Modules;

namespace Bravatia.Modules.Unoslider
{
    public class UnosliderModuleSettingsBase : ModuleSettingsBase
    {
    }
}
