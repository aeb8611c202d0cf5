namespace TELRANOR.App.Views.CustomViews
{
    /// <summary>
    /// Holds one image (its Content) and scales it with a pinch gesture, never below its own
    /// size.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        double startScale = 1;

        public PinchToZoomContainer()
        {
            var pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinchGesture);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
                startScale = Content.Scale;
            else if (e.Status == GestureStatus.Running)
                Content.Scale = Math.Max(1, Content.Scale + (e.Scale - 1) * startScale);
        }
    }
}
