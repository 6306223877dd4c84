/// <summary>
/// The report tab of the info panel at a normal terminal; it loads as Report does for that panel's game.
/// </summary>
public class ReportNormal : Report
{
    protected override string GameID()
    {
        return transform.parent.GetComponent<InfoPanelNormal>().currentGameID;
    }
}
