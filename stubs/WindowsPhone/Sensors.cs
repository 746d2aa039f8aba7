// Stand-in for the Windows Phone platform: the compass sensor. Readings and calibration requests come from
// the phone (WindowsPhone.Emulator) and go to every started compass. A disposed compass throws when used, as the
// phone's sensor does.
using System;
using Microsoft.Xna.Framework;
using WindowsPhone;

namespace Microsoft.Devices.Sensors
{
    public sealed class Compass : IDisposable
    {
        bool hasReading, disposed;
        CompassReading currentValue;

        public static bool IsSupported { get; internal set; } = true;

        public TimeSpan TimeBetweenUpdates { get; set; }

        /// <summary>
        /// The last reading, kept after the compass stops.
        /// </summary>
        public CompassReading CurrentValue
        {
            get
            {
                ObjectDisposedException.ThrowIf(disposed, this);
                return currentValue;
            }
        }

        /// <summary>
        /// True only while started and after a reading has arrived since.
        /// </summary>
        public bool IsDataValid
        {
            get { return hasReading && Emulator.Current.Compasses.Contains(this); }
        }

        public event EventHandler<SensorReadingEventArgs<CompassReading>> CurrentValueChanged;
        public event EventHandler<CalibrationEventArgs> Calibrate;

        public void Start()
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            if (!Emulator.Current.Compasses.Contains(this))
            {
                hasReading = false;
                Emulator.Current.Compasses.Add(this);
            }
        }

        public void Stop()
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            Emulator.Current.Compasses.Remove(this);
        }

        public void Dispose()
        {
            if (!disposed)
            {
                Stop();
                disposed = true;
            }
        }

        internal void OnReading(CompassReading reading)
        {
            currentValue = reading;
            hasReading = true;
            if (CurrentValueChanged != null)
            {
                CurrentValueChanged(this, new SensorReadingEventArgs<CompassReading> { SensorReading = reading });
            }
        }

        internal void OnCalibrate()
        {
            if (Calibrate != null)
            {
                Calibrate(this, new CalibrationEventArgs());
            }
        }
    }

    public struct CompassReading
    {
        public double TrueHeading { get; internal set; }

        public double HeadingAccuracy { get; internal set; }
    }

    public struct AccelerometerReading
    {
        public Vector3 Acceleration { get; internal set; }
    }

    public class SensorReadingEventArgs<T> : EventArgs
    {
        public T SensorReading { get; internal set; }
    }

    public class CalibrationEventArgs : EventArgs
    {
    }
}
