// Stand-in for DevExpress localizers, DevExpress.LocalizationCHS, skins and look-and-feel (store only).
namespace DevExpress.XtraCharts.Localization
{
    public class ChartLocalizer { public static ChartLocalizer Active { get; set; } }
}
namespace DevExpress.XtraGrid.Localization
{
    public class GridLocalizer { public static GridLocalizer Active { get; set; } }
}
namespace DevExpress.XtraLayout.Localization
{
    public class LayoutLocalizer { public static LayoutLocalizer Active { get; set; } }
}
namespace DevExpress.XtraNavBar
{
    public class NavBarLocalizer { public static NavBarLocalizer Active { get; set; } }
}
namespace DevExpress.XtraPivotGrid.Localization
{
    public class PivotGridLocalizer { public static PivotGridLocalizer Active { get; set; } }
}
namespace DevExpress.XtraPrinting.Localization
{
    public class PreviewLocalizer { public static PreviewLocalizer Active { get; set; } }
}
namespace DevExpress.XtraScheduler.Localization
{
    public class SchedulerLocalizer { public static SchedulerLocalizer Active { get; set; } }
}
namespace DevExpress.LocalizationCHS
{
    public class DevExpressXtraBarsLocalizationCHS : DevExpress.XtraBars.Localization.BarLocalizer { }
    public class DevExpressXtraChartsLocalizationCHS : DevExpress.XtraCharts.Localization.ChartLocalizer { }
    public class DevExpressXtraEditorsLocalizationCHS : DevExpress.XtraEditors.Controls.Localizer { }
    public class DevExpressXtraGridLocalizationCHS : DevExpress.XtraGrid.Localization.GridLocalizer { }
    public class DevExpressXtraLayoutLocalizationCHS : DevExpress.XtraLayout.Localization.LayoutLocalizer { }
    public class DevExpressXtraNavBarLocalizationCHS : DevExpress.XtraNavBar.NavBarLocalizer { }
    public class DevExpressXtraPivotGridLocalizationCHS : DevExpress.XtraPivotGrid.Localization.PivotGridLocalizer { }
    public class DevExpressXtraPrintingLocalizationCHS : DevExpress.XtraPrinting.Localization.PreviewLocalizer { }
    public class DevExpressXtraSchedulerLocalizationCHS : DevExpress.XtraScheduler.Localization.SchedulerLocalizer { }
}
namespace DevExpress.Skins
{
    /// <summary>
    /// This does nothing here; DevExpress turns on skinned form borders.
    /// </summary>
    public static class SkinManager { public static void EnableFormSkins() { } }
}
namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        /// <summary>
        /// The skin name is ignored here; DevExpress's UserLookAndFeel switches the application's
        /// skin.
        /// </summary>
        public void SetSkinStyle(string skinName) { }
    }
}
