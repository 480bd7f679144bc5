/// <summary>
/// One entry of the ad settings JSON, read by LitJson.
/// </summary>
public class WWWAdsData
{
    public string adType;
    public string wallAdn;
    public long number;
    public double switchTime;
    public double interval;
    public int frequency;
    public int rateNend;
    public int rateZucks;
    public int rateIm;
    public int rateAP;
    public int rateUnity;
}
