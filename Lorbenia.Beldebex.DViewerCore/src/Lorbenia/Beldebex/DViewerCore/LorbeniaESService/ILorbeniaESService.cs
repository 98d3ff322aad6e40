namespace Lorbenia.Beldebex.DViewerCore.LorbeniaESService
{
    /// <summary>
    /// The contract of the visualization-info service that LorbeniaESServiceClient calls: for an
    /// XSLT (form template) URI it returns the visualizations published for it.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "LorbeniaESService.ILorbeniaESService")]
    public interface ILorbeniaESService
    {
        [System.ServiceModel.OperationContractAttribute()]
        GetVisualizationInfoResponse GetVisualizationInfo(GetVisualizationInfoRequest request);

        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<GetVisualizationInfoResponse> GetVisualizationInfoAsync(GetVisualizationInfoRequest request);
    }
}
