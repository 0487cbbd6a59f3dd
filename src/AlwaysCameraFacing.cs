/// <summary>
/// Registers its transform with RunMethodMaster once on Awake, whether visible or not.
/// </summary>
public class AlwaysCameraFacing : CameraFacing
{
    void Awake()
    {
        RunMethodMaster.AnnounceNewTransform(transform);
    }
}
