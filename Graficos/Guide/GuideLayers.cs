/*
 * Extends MapaRelatorioLayers with a polyline layer, clearing by layer kind, and a vehicle mark.
 * The Set, Rotate and Show methods store the vehicle's metre position, heading and visibility, and
 * each asks for a redraw. Draw reads that state. In navigation mode it first moves and rotates
 * View onto the vehicle, then lets the base draw the layers, then paints the vehicle symbol on
 * top. Centralize turns a failed fit into an exception.
 */
using System.Collections.ObjectModel;
using Solribex.Apresentacao.Graficos.Relatorio;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using WorldPoint = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Apresentacao.Graficos.Guide
{
    /// <summary>
    /// The guide map: the layers of the telemetry report map, a plain polyline layer and, when shown,
    /// the vehicle at its position and heading. In navigation mode the view follows the vehicle and
    /// turns with it, so that its heading points up.
    /// </summary>
    public class GuideLayers : MapaRelatorioLayers
    {
        /// <summary>
        /// Size handed to VehicleSymbol.Draw for the vehicle mark.
        /// </summary>
        private const float VeiculoPixels = 32;
        private static readonly Color CorVeiculo = new(20, 140, 40);
        private static readonly Color ContornoVeiculo = new(0, 0, 0);

        private bool mostrarVeiculo;
        private bool navegacao;
        /// <summary>
        /// Until a position is set, this holds the default point, and navigation mode centres on
        /// it.
        /// </summary>
        private WorldPoint veiculo;
        /// <summary>Degrees clockwise from north.</summary>
        private double rumo;

        public GuideLayers(ISinglePrecisionScreenFactory screenFactory, IImageFactory imageFactory)
            : base(screenFactory, imageFactory)
        {
        }

        /// <summary>
        /// Adds the polylines with their sensors as a layer of kind Linhas.
        /// </summary>
        public void AddToLayerPolyLine(Collection<GeoPolyLine2D> polyLines, Collection<Sensors> sensors) =>
            Adicionar(TipoCamada.Linhas, polyLines, sensors, null, 0);

        /// <exception cref="InvalidOperationException">No layer holds a shape.</exception>
        public override void Centralize()
        {
            // A false result from Enquadrar becomes an exception here, so callers must load a
            // shape first or catch it.
            if (!Enquadrar())
                throw new InvalidOperationException("Não há camadas para centralizar.");
        }

        public void ClearAllPontos() => Remover(TipoCamada.Pontos, false);

        public void ClearAllPolyLines() => Remover(TipoCamada.Linhas, false);

        public void ClearAllPolygonos() => Remover(TipoCamada.Poligonos, false);

        public void ShowVehicle(bool showVehicle)
        {
            mostrarVeiculo = showVehicle;
            InvalidateDraw();
        }

        public void SetVehiclePosition(Position2D position)
        {
            // Kept in metres, the world unit that View.ToScreen takes in Draw.
            veiculo = position.ToMetres();
            InvalidateDraw();
        }

        public void SetVehiclePositionAndAngle(Position2D position, ArcDegree angle)
        {
            // The heading is stored before the position, so the one redraw that SetVehiclePosition
            // requests sees both.
            rumo = angle.Value;
            SetVehiclePosition(position);
        }

        public void RotateVehicleCompas(ArcDegree angle)
        {
            rumo = angle.Value;
            InvalidateDraw();
        }

        public void SetNavigationMode(bool mode)
        {
            navegacao = mode;
            // Leaving navigation resets only the rotation. The centre stays where the vehicle last
            // put it.
            if (!mode)
                View.Rotation = 0;
            InvalidateDraw();
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            // View is set again on every draw and before base.Draw, so the layers and the vehicle
            // share the same centre and rotation.
            if (navegacao)
            {
                View.CenterX = veiculo.X;
                View.CenterY = veiculo.Y;
                View.Rotation = rumo;
            }
            base.Draw(screen);
            // The symbol's angle is the heading less the view rotation. In navigation mode the two
            // are equal, so the angle is 0. In the top view the rotation is 0, so a heading of 90
            // draws at 90.
            if (mostrarVeiculo)
                VehicleSymbol.Draw(screen, View.ToScreen(veiculo), (float)(rumo - View.Rotation), VeiculoPixels,
                    CorVeiculo, ContornoVeiculo);
        }
    }
}
