// Placeholder for the HDR Gaussian blur effect (TGaussianBlurPass). Shader code is not written;
// it declares the parameters the engine sets. The array size matches TGaussianBlurPass.sSampleCount.
texture SourceTexture;
float SampleWeights[15];
float2 SampleOffsets[15];

technique GaussianBlur
{
    pass P0
    {
    }
}
