using UnityEngine;

[System.Serializable]
public class FeelThrowBallMeshRenderers
{
    public CaptureItemType ItemCaptureType;
    public MeshFilter MesFilterObject;
    public MeshRenderer MeshRendererObject;
}
