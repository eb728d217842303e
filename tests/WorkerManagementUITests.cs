/*
 * Builds the worker management map around one device and its bound collections, paints it and
 * checks pixels, so expected coordinates follow from 5 pixels a metre with the machine at the
 * centre. Tests cover drawing the worked area, a repaint on a display setting, the worker
 * following edits of the bound collections, and the zoom limit.
 */
using System.Collections.ObjectModel;
using Solribex.Apresentacao.Graficos.GeoWorker.Types;
using Solribex.Apresentacao.Graficos.GeoWorker.WorkerSettings;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class WorkerManagementUITests
{
    // Follows a device working at 0°, 0° facing north, 40 m across 200 px: 5 px a metre, the
    // machine at the centre, its 12 m implement of four sections 12.5 to 20 px below it.
    private static WorkerManagementUI Map(DeviceWorking device, params ShapeGraph[] shapes)
    {
        // ViewWidth and ViewHeight of 40 m over 200 pixels give the 5 pixels a metre the expected
        // coordinates use.
        var map = Sized(new WorkerManagementUI { CameraView = CameraView.Follow, ViewWidth = 40, ViewHeight = 40 });
        map.Shapes = new ObservableCollection<ShapeGraph>(shapes);
        map.DeviceWorkings = new ObservableCollection<DeviceWorking> { device };
        return map;
    }

    [Fact]
    public void DrawsShapesAndTheDeviceWorkingWithItsSectionsAndTheAreaItWorked()
    {
        var device = new DeviceWorking();
        // Only section 0 is on, so only its strip of ground becomes worked.
        device.SetSection(0, true);
        var square = new ShapeGraph
        {
            Longitude = new ArcDegree(-0.0002),
            Shape = new ShapeMap(new PolygonShape(new Polygon2D(new(0, 0), new(0.00005, 0), new(0.00005, 0.00005), new(0, 0.00005))))
        };
        var map = Map(device, square);
        map.ShowDeviceWorkings = true;
        // 0.00009 degrees of latitude is about 10 m, so the machine moves 10 m north heading
        // north, leaving 50 pixels of worked ground behind it.
        device.MoveTo(new Position2D(new ArcDegree(0.00009), ArcDegree.Zero), ArcDegree.Zero);

        using var picture = Paint(map);
        // The machine's own colour at the centre.
        Assert.True(Near(picture.GetPixel(100, 100), 235, 235, 235));
        Assert.True(Near(picture.GetPixel(77, 116), 0, 190, 255));
        // Sections are 3 m, 15 pixels, wide: x 77 is in section 0, shown switched on, and x 92 in
        // section 1, shown off.
        Assert.True(Near(picture.GetPixel(92, 116), 150, 150, 150));
        // Ten metres worked behind the implement by section 0 only.
        Assert.True(Near(picture.GetPixel(77, 150), 150, 100, 50));
        // Section 1's column stays the green of unworked ground.
        Assert.True(Near(picture.GetPixel(92, 150), 68, 165, 44));
        // The square, 10 m south of the machine and 11 to 16 m west of it, half transparent.
        Assert.True(Near(picture.GetPixel(8, 136), 132, 188, 60));
    }

    [Fact]
    public void ASettingTheControlDoesNotRouteStillRepaints()
    {
        var controller = new DeviceController();
        // An alarm on one controller gives ShowAlarm something to draw.
        controller.Alarms.Set("Bico 3", "entupido");
        var map = Map(new DeviceWorking());
        map.Controllers = new ObservableCollection<DeviceController> { controller };
        using var before = Paint(map);
        int invalidated = 0;
        map.SurfaceInvalidated += (_, _) => invalidated++;

        map.ShowAlarm = true;

        Assert.Equal(1, invalidated);
        using var after = Paint(map);
        Assert.True(Near(before.GetPixel(7, 185), 68, 165, 44));
        // The alarm now covers the lower left point that showed background green before.
        Assert.False(Near(after.GetPixel(7, 185), 68, 165, 44));

        map.Controllers = null;
        using var cleared = Paint(map);
        // With no controllers there is no alarm and the point is background again.
        Assert.True(Near(cleared.GetPixel(7, 185), 68, 165, 44));
    }

    [Fact]
    public void TheWorkerFollowsEveryEditOfTheBoundCollections()
    {
        DeviceController first = new(), second = new();
        var map = Map(new DeviceWorking(), new ShapeGraph());
        // Each new control gets its own Controllers collection, not a shared default.
        Assert.NotSame(new WorkerManagementUI().Controllers, map.Controllers);
        map.Controllers.Add(first);
        // Adding to the bound collection reaches the worker, as do replacing and clearing below.
        Assert.Equal([first], map.WorkManagement.Worker.Controllers);
        map.Controllers[0] = second;
        Assert.Equal([second], map.WorkManagement.Worker.Controllers);
        map.Controllers.Clear();
        Assert.Empty(map.WorkManagement.Worker.Controllers);

        var shape = new ShapeGraph();
        map.Shapes[0] = shape;
        Assert.Equal([shape], map.WorkManagement.Worker.Shapes);
        map.DeviceWorkings.Clear();
        Assert.Empty(map.WorkManagement.Worker.DeviceWorkings);
    }

    [Fact]
    public void ZoomStopsAtZoomInMax()
    {
        var device = new DeviceWorking();
        device.SetSection(0, true);
        var map = Map(device);
        map.ShowDeviceWorkings = true;
        map.ZoomInMax = 2;
        // Zoom is set past ZoomInMax, which holds it at 2.
        map.Zoom = 8;

        using var picture = Paint(map);
        // At zoom 2 the scale doubles to 10 pixels a metre, so section 0 spans about x 40 to 70
        // and y 125 to 140, and (45, 130) shows it on.
        Assert.True(Near(picture.GetPixel(45, 130), 0, 190, 255));
    }
}
