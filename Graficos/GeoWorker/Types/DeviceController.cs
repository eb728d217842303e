using System.Collections;

namespace Solribex.Apresentacao.Graficos.GeoWorker.Types
{
    /// <summary>
    /// The controller of a device working: its alarms and its continuous, punctual and intermittent
    /// telemetry, each in full and summarized. A change in one is raised under its name.
    /// </summary>
    public class DeviceController : Observable
    {
        public DeviceController()
        {
            Alarms = Watch(nameof(Alarms));
            AlarmsSummarized = Watch(nameof(AlarmsSummarized));
            TelemetryContinuos = Watch(nameof(TelemetryContinuos));
            TelemetryContinuosSummarized = Watch(nameof(TelemetryContinuosSummarized));
            TelemetryPontuals = Watch(nameof(TelemetryPontuals));
            TelemetryPontualsSummarized = Watch(nameof(TelemetryPontualsSummarized));
            TelemetryIntermittents = Watch(nameof(TelemetryIntermittents));
            TelemetryIntermittentsSummarized = Watch(nameof(TelemetryIntermittentsSummarized));
        }

        public Readings Alarms { get; }

        public Readings AlarmsSummarized { get; }

        public Readings TelemetryContinuos { get; }

        public Readings TelemetryContinuosSummarized { get; }

        public Readings TelemetryPontuals { get; }

        public Readings TelemetryPontualsSummarized { get; }

        public Readings TelemetryIntermittents { get; }

        public Readings TelemetryIntermittentsSummarized { get; }

        private Readings Watch(string name)
        {
            var readings = new Readings();
            readings.PropertyChanged += (_, _) => OnPropertyChanged(name);
            return readings;
        }
    }

    /// <summary>Named readings (telemetry values or alarm messages), in the order they were first set.</summary>
    public class Readings : Observable, IEnumerable<KeyValuePair<string, string>>
    {
        private readonly List<KeyValuePair<string, string>> items = new();

        /// <summary>Sets the reading called <paramref name="name"/>; a change is raised for the whole list.</summary>
        public void Set(string name, string value)
        {
            int index = items.FindIndex(item => item.Key == name);
            if (index >= 0 && items[index].Value == value)
                return;
            if (index < 0)
                items.Add(new(name, value));
            else
                items[index] = new(name, value);
            OnPropertyChanged(string.Empty);
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
