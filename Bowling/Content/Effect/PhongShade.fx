// Placeholder for the Phong effect (pins, arrow, chamfer, ceiling). Shader code is not written.
// Material contract: TMaterial binds World, DiffuseTexture, DiffuseColor, SpecularColor;
// TEffectManager.BindSharedParameters binds the shared camera and light values.
float4x4 World;
shared float4x4 View;
shared float4x4 Projection;
shared float3 CameraPosition;
shared float4 AmbientColor;
shared float3 SunDirection;
shared float4 SunColor;
texture DiffuseTexture;
float4 DiffuseColor;
float4 SpecularColor;

technique PhongShade
{
    pass P0
    {
    }
}
