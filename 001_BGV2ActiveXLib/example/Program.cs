/*
 * Drives the gauge the way a caller of the interop library would: it subscribes through the event
 * provider, fires values and right clicks, and shows that a removed handler or a disposed provider
 * receives nothing more.
 */
namespace GaugeExample {
    using System;
    using BGV2ActiveXLib;
    using GaugeStandIn;
    
    
    /// <summary>Handles the gauge's events as a caller of the library does, on the stand-in gauge</summary>
    internal static class Program {
        
        private static void Main() {
            BeauGaugeCtrl gauge = new BeauGaugeCtrl();
            // Kept in a variable because removal needs this same delegate, and a new lambda would
            // not match it.
            _BeauGaugeCtrlEvents_ValueChangedEventHandler onValue = (double newValue) => Console.WriteLine("ValueChanged: {0}", newValue);
            gauge.Events.ValueChanged += onValue;
            gauge.Events.RightClicked += () => Console.WriteLine("RightClicked");
            foreach (double value in new double[] { 10, 42.5, 99 }) {
                Console.WriteLine("set {0}", value);
                gauge.SetValue(value);
            }
            Console.WriteLine("right click");
            gauge.RightClick();
            gauge.Events.ValueChanged -= onValue;
            Console.WriteLine("ValueChanged handler removed; set 7");
            // Only the RightClicked sink is left now, so setting 7 prints no ValueChanged line.
            gauge.SetValue(7);
            Console.WriteLine("right click");
            gauge.RightClick();
            ((IDisposable)(gauge.Events)).Dispose();
            Console.WriteLine("provider disposed; right click");
            gauge.RightClick();
        }
    }
}
