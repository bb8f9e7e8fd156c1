/*
 * Attaches a pinch recognizer that records the content's Scale when a pinch starts and, while it
 * runs, sets Scale to that value times the pinch's scale, never below 1. Example: started at 2,
 * pinch 0.4 gives 0.8, kept at 1.
 */
using System;
using Xamarin.Forms;

namespace FashionApp.Views
{
    /// <summary>Scales its content with a two-finger pinch, never below its own size.</summary>
    public class PinchToZoomContainer : ContentView
    {
        double startScale = 1;

        public PinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += (sender, e) =>
            {
                // With no content there is nothing to scale.
                if (Content == null)
                    return;
                if (e.Status == GestureStatus.Started)
                    startScale = Content.Scale;
                else if (e.Status == GestureStatus.Running)
                    Content.Scale = Math.Max(1, startScale * e.Scale);
            };
            GestureRecognizers.Add(pinch);
        }
    }
}
