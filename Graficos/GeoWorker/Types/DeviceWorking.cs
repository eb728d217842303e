namespace Solribex.Apresentacao.Graficos.GeoWorker.Types
{
    /// <summary>A machine at work, towing an implement cut into sections that are each on or off.</summary>
    public class DeviceWorking : Placed
    {
        private readonly List<bool> sections = new();

        /// <summary>Which sections are on, by index; a section never set is off.</summary>
        public IReadOnlyList<bool> Sections => sections;

        /// <summary>Turns a section on or off; the change is raised as "Section".</summary>
        public void SetSection(int index, bool active)
        {
            while (sections.Count <= index)
                sections.Add(false);
            if (sections[index] == active)
                return;
            sections[index] = active;
            OnPropertyChanged("Section");
        }
    }
}
