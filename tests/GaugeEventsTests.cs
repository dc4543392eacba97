namespace Tests {
    using System;
    using System.Collections.Generic;
    using BGV2ActiveXLib;
    using GaugeStandIn;
    using Xunit;
    
    
    /// <summary>
    /// The gauge's events, through the provider that the stand-in creates as the runtime does. The
    /// last handler is never removed: that releases the connection point, which needs real COM.
    /// </summary>
    public class GaugeEventsTests {
        
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with a fresh gauge, a
        /// fresh provider and an empty list.
        /// </summary>
        private readonly BeauGaugeCtrl gauge = new BeauGaugeCtrl();
        
        private readonly List<string> received = new List<string>();
        
        /// <summary>
        /// Each call returns a new delegate, so two Recorder results never count as the same
        /// handler for removal.
        /// </summary>
        private _BeauGaugeCtrlEvents_ValueChangedEventHandler Recorder(string name) {
            return (double newValue) => received.Add(name + " " + newValue);
        }
        
        [Fact]
        public void HandlersGetValuesAndRightClicks() {
            gauge.Events.ValueChanged += Recorder("value");
            gauge.Events.RightClicked += () => received.Add("right click");
            gauge.SetValue(12.5);
            gauge.RightClick();
            gauge.SetValue(-3);
            // Handlers run inside SetValue and RightClick, so the entries follow the order of the
            // calls.
            Assert.Equal(new[] { "value 12.5", "right click", "value -3" }, received);
        }
        
        [Fact]
        public void RemovedHandlerStopsWhileOthersGoOn() {
            _BeauGaugeCtrlEvents_RightClickedEventHandler onRightClick = () => received.Add("right click");
            _BeauGaugeCtrlEvents_ValueChangedEventHandler first = Recorder("first");
            gauge.Events.RightClicked += onRightClick;
            gauge.Events.ValueChanged += first;
            gauge.Events.ValueChanged += Recorder("second");
            // Three sinks were advised, one per handler; this removes the sink for first and
            // leaves the sinks for second and for the right click.
            gauge.Events.ValueChanged -= first;
            gauge.SetValue(1);
            gauge.RightClick();
            gauge.Events.RightClicked -= onRightClick;
            gauge.RightClick();
            gauge.SetValue(2);
            Assert.Equal(new[] { "second 1", "right click", "second 2" }, received);
            // Three sinks were added and two removed, which leaves only the sink for second.
            Assert.Equal(1, gauge.SinkCount);
        }
        
        [Fact]
        public void DisposeUnadvisesEverySink() {
            gauge.Events.ValueChanged += Recorder("value");
            gauge.Events.RightClicked += () => received.Add("right click");
            ((IDisposable)(gauge.Events)).Dispose();
            // Dispose unadvised both sinks, so these calls reach no handler.
            gauge.SetValue(5);
            gauge.RightClick();
            Assert.Empty(received);
            Assert.Equal(0, gauge.SinkCount);
        }
        
        [Fact]
        public void RemoveTakesOneSinkOfThatHandlerOnly() {
            _BeauGaugeCtrlEvents_ValueChangedEventHandler twice = Recorder("twice");
            // Nothing is registered yet, so this does nothing.
            gauge.Events.ValueChanged -= twice;
            // Keeps one sink advised throughout, so removing the sinks for twice never removes the
            // last handler.
            gauge.Events.RightClicked += () => received.Add("right click");
            gauge.Events.ValueChanged += twice;
            gauge.Events.ValueChanged += twice;
            // A different delegate from Recorder, so nothing matches and both sinks for twice
            // stay.
            gauge.Events.ValueChanged -= Recorder("never added");
            gauge.SetValue(1);
            // Removes one of the two equal registrations: value 2 then reaches one sink, and value
            // 3 reaches none.
            gauge.Events.ValueChanged -= twice;
            gauge.SetValue(2);
            gauge.Events.ValueChanged -= twice;
            gauge.SetValue(3);
            Assert.Equal(new[] { "twice 1", "twice 1", "twice 2" }, received);
        }
    }
}
