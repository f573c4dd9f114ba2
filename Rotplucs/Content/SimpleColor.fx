// Rzezba barwiona szumem Perlina 3D (improved noise) w pozycji modelu, oswietlona kierunkowo.
// Tablice szumu daje PerlinNoise.Generate: tex 256x256 (AA, AB, BA, BB), per 256x1, gra 16x1.
float4x4 WVP;
float3 DiffuseDirection;
texture tex;
texture gra;
texture per;

sampler texSampler = sampler_state { Texture = <tex>; MinFilter = Point; MagFilter = Point; MipFilter = None; AddressU = Wrap; AddressV = Wrap; };
sampler graSampler = sampler_state { Texture = <gra>; MinFilter = Point; MagFilter = Point; MipFilter = None; AddressU = Wrap; AddressV = Wrap; };
sampler perSampler = sampler_state { Texture = <per>; MinFilter = Point; MagFilter = Point; MipFilter = None; AddressU = Wrap; AddressV = Wrap; };

struct VSOut
{
    float4 Pos : POSITION0;
    float3 Model : TEXCOORD0;
    float3 Normal : TEXCOORD1;
};

VSOut VS(float4 pos : POSITION0, float3 normal : NORMAL0)
{
    VSOut o;
    o.Pos = mul(pos, WVP);
    o.Model = pos.xyz;
    o.Normal = normal;
    return o;
}

// Gradient perm[h & 255] & 15 razy p; zawijanie tekstur robi oba modulo.
float grad(float h, float3 p)
{
    float q = tex2D(perSampler, float2((h + 0.5) / 256, 0.5)).r * 255;
    float3 g = tex2D(graSampler, float2((q + 0.5) / 16, 0.5)).rgb * 2 - 1;
    return dot(g, p);
}

float inoise(float3 p)
{
    float3 P = floor(p);
    p -= P;
    float3 f = p * p * p * (p * (p * 6 - 15) + 10);
    float4 h = tex2D(texSampler, (P.xy + 0.5) / 256) * 255 + P.z;
    return lerp(lerp(lerp(grad(h.x, p), grad(h.z, p - float3(1, 0, 0)), f.x),
                     lerp(grad(h.y, p - float3(0, 1, 0)), grad(h.w, p - float3(1, 1, 0)), f.x), f.y),
                lerp(lerp(grad(h.x + 1, p - float3(0, 0, 1)), grad(h.z + 1, p - float3(1, 0, 1)), f.x),
                     lerp(grad(h.y + 1, p - float3(0, 1, 1)), grad(h.w + 1, p - 1), f.x), f.y), f.z);
}

float4 PS(VSOut i) : COLOR0
{
    float n = saturate(inoise(i.Model * 0.01) * 0.7 + 0.5);
    float3 kolor = lerp(float3(0.55, 0.4, 0.25), float3(0.95, 0.85, 0.65), n);
    float swiatlo = saturate(dot(normalize(i.Normal), -normalize(DiffuseDirection)));
    return float4(kolor * (0.3 + 0.7 * swiatlo), 1);
}

technique SimpleColor
{
    pass Pass0
    {
        VertexShader = compile vs_3_0 VS();
        PixelShader = compile ps_3_0 PS();
    }
}
