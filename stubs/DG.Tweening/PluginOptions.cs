// Stand-in for the namespace DG.Tweening.Plugins.Options: BattleTurnChoose imports it without using
// any of its types; this empty holder only makes the namespace exist.
namespace DG.Tweening.Plugins.Options
{
    static class NamespaceHolder { }
}
