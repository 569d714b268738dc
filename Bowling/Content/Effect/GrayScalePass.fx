// Placeholder for the gray-scale post pass (TGrayScalePass). Shader code is not written.
texture SourceTexture;

technique GrayScalePass
{
    pass P0
    {
    }
}
