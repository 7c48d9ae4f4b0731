/*
 * Routing effect that platform code finds through the name given below.
 */
using Microsoft.Maui.Controls;

namespace elvotor.Effects
{
    public class NoShiftEffect : RoutingEffect
    {
        public NoShiftEffect() : base("elvotor.NoShiftEffect")
        {
        }
    }
}
