/// <summary>
/// Three string constants naming camera parameters, each suffixed with its value type.
/// </summary>
class Btl2Camera {
    public static string CameraState_int = "CameraState_int";
    public static string RightView_bool = "RightView_bool";
    public static string SinglePlay_bool = "SinglePlay_bool";

}
