using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CMGeoCtlLib;
using Torrimex.Navsuite.Applications.AbstractChart;
using Torrimex.Navsuite.Applications.Chart.CMap;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.SharedLocalModules;

namespace Torrimex.Navsuite.Applications.Chart.CMap.Example
{
    /// <summary>
    /// The host's part for the CMap chart module: a chart view on the sample chart with the own
    /// ship sailing, the guard zone on, and the tide diagram of the sample tide station.
    /// Usage: Example.exe [chart file]
    /// </summary>
    internal static class Program
    {
        private static readonly Guid TideStation = new Guid("c3a0e1f0-5a1b-4d2e-8f00-00000000000b");

        [STAThread]
        private static void Main(string[] args)
        {
            string chartFile = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine("stubs", "chart", "chart.xml"));
            CMapCM93Manager manager = new CMapCM93Manager(chartFile);

            Form form = new Form { Text = "CMap chart", ClientSize = new Size(720, 960) };
            CMapCanvas canvas = new CMapCanvas("Chart", manager) { Dock = DockStyle.Fill };
            Control tides = (Control)canvas.TideDiagram;
            tides.Dock = DockStyle.Bottom;
            form.Controls.Add(canvas);
            form.Controls.Add(tides);

            SharedModuleManager.Alarm += (id, text) =>
            {
                Console.WriteLine("Alarm {0} {1}", id, text);
                form.Text = "CMap chart - alarm " + id + " " + text;
            };
            canvas.InfoBarChanged += (sender, e) => Console.WriteLine(canvas.InfoText);

            canvas.RegisterEvents();
            canvas.SetView(20000, new GlobePoint(new Angle(50.800), new Angle(-1.100)), new Angle(0));
            canvas.TidesCurrents = true;
            canvas.PortsMarinas = true;
            canvas.GuardZone = true;

            ITideDiagram tideDiagram = (ITideDiagram)tides;
            tideDiagram.StationID = TideStation;
            tideDiagram.Redraw();

            // The own ship comes from the west at 8 knots towards the wreck.
            double lon = -1.115;
            Timer sailing = new Timer { Interval = 1000 };
            sailing.Tick += (sender, e) =>
            {
                lon += 0.0005;
                SharedModuleManager.PublishOwnShip(new GlobePoint(new Angle(50.8008), new Angle(lon)), new Vector(new Angle(88.0), Speed.Knots(8.0)));
            };
            form.Shown += (sender, e) => sailing.Start();
            form.FormClosed += (sender, e) =>
            {
                sailing.Stop();
                canvas.CleanUp();
            };
            Application.Run(form);
        }
    }
}
