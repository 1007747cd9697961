/*
 * Declares an empty public class with no members or behaviour.
 */
namespace Bravatia.Modules.LastModified.Components {
    public class FeatureController { }
}
