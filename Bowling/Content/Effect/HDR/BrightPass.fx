// Placeholder for the HDR bright pass (TBrightPass). Shader code is not written.
float2 TargetDimensions;
float2 SourceDimensions;
texture SourceTexture;
texture LuminanceTexture;
float Exposure;
float Threshold;

technique BrightPass
{
    pass P0
    {
    }
}
