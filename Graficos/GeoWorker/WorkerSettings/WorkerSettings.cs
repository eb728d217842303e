namespace Solribex.Apresentacao.Graficos.GeoWorker.WorkerSettings
{
    /// <summary>Where the camera looks.</summary>
    public enum CameraView
    {
        /// <summary>At the middle of the shapes and device workings, north up.</summary>
        Overview,

        /// <summary>At the first device working, north up.</summary>
        Follow,

        /// <summary>At the first device working, its heading up.</summary>
        Behind
    }

    public enum JoystickPosition
    {
        Left,
        Right
    }

    public enum SimulationType
    {
        None,

        /// <summary>The device working is driven by hand: the joystick is shown.</summary>
        Joystick
    }

    public enum ViewMode
    {
        /// <summary>Straight down.</summary>
        Top,

        /// <summary>Tilted by the perspective value.</summary>
        Perspective
    }

    public enum ViewOptionsPosition
    {
        Left,
        Right
    }
}
