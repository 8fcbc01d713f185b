// Stand-in for the I2 Localization plug-in's namespace, which the scripts name and do not use.
namespace I2.Loc
{
    internal class Unused
    {
    }
}
