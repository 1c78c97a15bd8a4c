// Stand-in for the Caltevia template's Caltevia.Utils.Callback: a plain no-argument callback
// (src/BaseSprite1.cs, src/BaseWindow1.cs).
namespace Caltevia.Utils
{
    public delegate void Callback();
}
