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

        TapGestureRecognizer tap;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                if (AnimationType == AnimationType.Scale)
                {
                    await bindable.ScaleTo(0.9, 50);
                    await bindable.ScaleTo(1, 50);
                }
                else if (AnimationType == AnimationType.Fade)
                {
                    await bindable.FadeTo(0.5, 50);
                    await bindable.FadeTo(1, 50);
                }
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
