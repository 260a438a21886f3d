namespace DRAVEVIO.PCM.CP.ConfigurationWizard.Enums
{
    /// <summary>
    /// Internal name of each wizard page; the wizard mains cache their pages under it.
    /// </summary>
    public enum PageInternalNameEnum
    {
        BlankPage,
        ModeSelectionPage,
        VersionSelectionOfflinePage,
        VersionSelectionOnlinePage,
        OrderBrowsePage,
        HousingSelectionOfflinePage,
        HousingSelectionOnlinePage,
        OrderCodeSelectionOfflinePage,
        OrderCodeSelectionOnlinePage,
        SetupCompletePage,
        LUT_ModeSelectionPage,
        LUT_OrderOptionBrowsePage,
        LUT_OrderOptionScanPage,
        LUT_OrderCodeOfflinePage,
        LUT_OrderCodeOnlinePage,
        LUT_UpdateCompletePage
    }
}
