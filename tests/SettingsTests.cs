/*
 * Tests the chart settings: how CMapSettings registers with SettingsManager, copies to another
 * chart and unregisters on dispose, and how the canvas setters pass depth units, contours and
 * flags on to the control's presentation parameters. Some boolean settings are stored in the
 * control as the opposite flag, so both the parameter and the property read back are checked. The
 * last test builds its own manager so it can read chart section states and per-view display values
 * straight from the database.
 */
using AxCMGeoCtlLib;
using CMGeoCtlLib;
using CMapSDKInterop.GeoDatabase;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Toolkit.SettingsPanel;
using Xunit;
using static Torrimex.Navsuite.Applications.Chart.CMap.Tests.TestChart;

namespace Torrimex.Navsuite.Applications.Chart.CMap.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreRegisteredOnceAndCopyToAnotherChart()
        {
            using (CMapCanvas first = Canvas())
            using (CMapCanvas second = Canvas())
            {
                CMapSettings from = (CMapSettings)first.Settings;
                CMapSettings to = (CMapSettings)second.Settings;
                // Each canvas registers its settings with SettingsManager exactly once.
                Assert.Single(SettingsManager.Instance.Settings, from);
                Assert.True(from.Soundings);
                Assert.False(from.TextNational);

                from.ShallowContourDepth = 3;
                from.LatLonGrid = true;
                from.MapScale = 40000;
                from.Detail = ChartDetail.All;
                // CopyTo returns its target, and the copy also reaches the target's canvas, as its
                // MapScale and Detail show.
                Assert.Same(to, from.CopyTo(to));
                Assert.Equal(3, to.ShallowContourDepth);
                Assert.True(to.LatLonGrid);
                Assert.Equal(40000, second.MapScale);
                Assert.Equal(ChartDetail.All, second.Detail);

                to.Dispose();
                // Disposing settings alone also removes them from SettingsManager.
                Assert.DoesNotContain(to, SettingsManager.Instance.Settings);
            }
        }

        [Fact]
        public void DepthUnitsAndContoursGoToTheChart()
        {
            using (CMapCanvas canvas = Canvas())
            {
                CMapSettings settings = (CMapSettings)canvas.Settings;
                canvas.SetDepthUnits(DepthUnits.FathomsFeet);
                canvas.UpdateInfoBar();
                Assert.Equal(CMapDepthUnits.FathomsFeet, settings.DepthUnits);
                // FathomsFeet is passed to the control's user depth unit parameter as 2.
                Assert.Equal(2, Control(canvas).GetPresentationParam(tagGP_PARAMS.GP_DEPTH_UNIT_USER));
                Assert.Equal("1:20,000  Depths in fathoms", canvas.InfoText);
                // Any other unit falls back to metres.
                canvas.SetDepthUnits((DepthUnits)7);
                canvas.UpdateInfoBar();
                Assert.Equal(CMapDepthUnits.Meters, settings.DepthUnits);
                Assert.Equal("1:20,000  Depths in metres", canvas.InfoText);

                // Contours are given as Depth values in metres and stored as plain numbers, and
                // the safety contour also sets the control's safety depth to 8.0.
                canvas.SetShallowContour(Depth.Meters(2));
                canvas.SetSafetyContour(Depth.Meters(8));
                canvas.SetDeepContour(Depth.Meters(25));
                Assert.Equal(2, settings.ShallowContourDepth);
                Assert.Equal(8, settings.SafetyContourDepth);
                Assert.Equal(25, settings.DeepContourDepth);
                Assert.Equal(8.0, Control(canvas).GetPresentationParam(tagGP_PARAMS.GP_SAFETYDEPTH));
            }
        }

        [Fact]
        public void FlagsReadBackAsSetAndInvertedOnesStoreTheOpposite()
        {
            using (CMapCanvas canvas = Canvas())
            {
                CMapSettings settings = (CMapSettings)canvas.Settings;
                AxCMapGeoControl control = Control(canvas);
                // Each of these control parameters stores the opposite of its setting, reading 0
                // while the setting is on.
                tagGP_PARAMS[] inverted = { tagGP_PARAMS.GP_PLAIN_SAFETY_CONTOUR, tagGP_PARAMS.GP_USE_SHALLOW_AREA_COLORS,
                    tagGP_PARAMS.GP_PLAIN_SAFETY_SOUNDINGS, tagGP_PARAMS.GP_SHOW_TEXT_DISPLAY_BASE, tagGP_PARAMS.GP_HIDE_CELL_FRAME };
                foreach (bool on in new[] { true, false })
                {
                    settings.SafeContour = settings.ShallowSoundings = settings.SafeSoundings = settings.TextGeneric = settings.ShowMapBoundaries = on;
                    foreach (tagGP_PARAMS p in inverted)
                    {
                        Assert.Equal(on ? 0 : 1, control.GetPresentationParam(p));
                    }
                    // All five settings read back their own value even though the control holds
                    // the opposite.
                    Assert.Equal(on, settings.SafeContour && settings.ShallowSoundings && settings.SafeSoundings && settings.TextGeneric && settings.ShowMapBoundaries);
                    settings.AntiClutter = settings.ShowIsolatedDangers = !on;
                    Assert.Equal(!on, settings.AntiClutter);
                    Assert.Equal(!on, settings.ShowIsolatedDangers);
                }

                settings.LightSectors = LightSector.Detailed;
                // Detailed light sectors count as on.
                Assert.True(settings.LightSectorsOn);
                settings.LightSectorsOn = true;
                // Setting LightSectorsOn to true replaces Detailed with plain On.
                Assert.Equal(LightSector.On, settings.LightSectors);
            }
        }

        [Fact]
        public void LayersSwitchTheChartSectionsAndDetailIsKeptPerView()
        {
            CMapCM93Manager manager = new CMapCM93Manager(File);
            // This canvas uses its own manager so the test can open the same database and read its
            // display values by the view name "Layers".
            using (CMapCanvas canvas = new CMapCanvas("Layers", manager))
            {
                object database, helper;
                manager.GetDatabase(null, out database, out helper);
                ICM93v3GeoDatabaseSupplementaryDataManager sections = (ICM93v3GeoDatabaseSupplementaryDataManager)database;
                canvas.TidesCurrents = true;
                canvas.SARStations = true;
                // Only bit 1 of the section state is checked, and it tracks whether the section is
                // on.
                Assert.Equal(1u, sections.GetSectionState(SupplementarySectionIDs.PRSP_TIDES) & 1);
                Assert.Equal(1u, sections.GetSectionState(SupplementarySectionIDs.PRSP_SAR_STATIONS) & 1);
                canvas.TidesCurrents = false;
                Assert.Equal(0u, sections.GetSectionState(SupplementarySectionIDs.PRSP_TIDES) & 1);
                Assert.False(canvas.TidesCurrents);

                canvas.Detail = ChartDetail.Base;
                Assert.Equal(ChartDetail.Base, canvas.Detail);
                int detail;
                string scheme;
                manager.GetDisplay("Layers", out detail, out scheme);
                // Detail is stored in the manager under the view's name, so GetDisplay for
                // "Layers" returns it.
                Assert.Equal((int)ChartDetail.Base, detail);
            }
        }
    }
}
