// Placeholder for the additive combine pass (TAddRGBPass). Shader code is not written.
texture SourceTexture1;
texture SourceTexture2;

technique AddRGB
{
    pass P0
    {
    }
}
