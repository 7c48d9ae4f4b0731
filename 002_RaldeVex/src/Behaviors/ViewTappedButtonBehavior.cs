/*
 * On each tap the view shrinks to 90% or fades to half opacity, depending on AnimationType, and
 * after 100 ms both values return to 1.
 */
namespace elvotor.Behaviors
{
    public enum AnimationType
    {
        None,
        Fade,
        Scale,
    }

    // Gives a tapped view the short press animation of a button.
    public class ViewTappedButtonBehavior : Behavior<View>
    {
        public AnimationType AnimationType { get; set; }

        /// <summary>
        /// Kept so OnDetachingFrom removes the same recognizer this behaviour added.
        /// </summary>
        TapGestureRecognizer tap;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                if (AnimationType == AnimationType.Scale)
                    bindable.Scale = 0.9;
                else if (AnimationType == AnimationType.Fade)
                    bindable.Opacity = 0.5;
                await Task.Delay(100);
                // Both are reset whatever the type, so with None a tap still sets Scale and
                // Opacity to 1 after 100 ms.
                bindable.Scale = 1;
                bindable.Opacity = 1;
            };
            bindable.GestureRecognizers.Add(tap);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GestureRecognizers.Remove(tap);
            base.OnDetachingFrom(bindable);
        }
    }
}
