// Placeholder for the HDR luminance effect (TLuminancePass): writes the source's average
// luminance into a 1x1 target. Shader code is not written; it declares the parameters the engine sets.
texture SourceTexture;

technique Luminance
{
    pass P0
    {
    }
}
