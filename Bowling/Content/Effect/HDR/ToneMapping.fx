// Placeholder for the HDR tone mapping pass (TToneMapping). Shader code is not written.
texture SourceTexture;
texture LuminanceTexture;
float Exposure;

technique ToneMapping
{
    pass P0
    {
    }
}
