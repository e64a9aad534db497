/*
 * Covers the rendering helpers: shader property handlers, camera GUI placement, terrain height
 * lookups, render texture export and PixelCache. RoundTrip checks that a handler writes and reads
 * back the same value on both a MaterialPropertyBlock and a Material. The other scenarios use
 * small inputs, such as a 100 pixel square camera with a 90 degree field of view or a 2 by 2
 * heightmap, so every expected number follows from the setup.
 */
using System;
using Rock.Unity;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.Rendering;
using Xunit;

namespace Rock.Tests
{
    public class RenderingTests
    {
        /// <summary>
        /// Names the property after the type, for example _Matrix4x4; handlers are structs made
        /// with new THandler().
        /// </summary>
        static void RoundTrip<T, THandler>(T value) where THandler : struct, IShaderPropertyHandler<T>
        {
            int id = Shader.PropertyToID("_" + typeof(T).Name);
            var handler = new THandler();
            var block = new MaterialPropertyBlock();
            var material = new Material(Shader.Find("Standard"));
            handler.SetValue(block, id, value);
            handler.SetValue(material, id, value);
            Assert.Equal(value, handler.GetValue(block, id));
            Assert.Equal(value, handler.GetValue(material, id));
        }

        [Fact]
        public void MatrixTextureAndVectorHandlersRoundTrip()
        {
            RoundTrip<Matrix4x4, ShaderPropertyMatrixHandler>(Matrix4x4.TRS(Vector3.one, Quaternion.identity, Vector3.one));
            RoundTrip<Matrix4x4[], ShaderPropertyMatrixArrayHandler>(new[] { Matrix4x4.identity });
            RoundTrip<Texture, ShaderPropertyTextureHandler>(new Texture2D(1, 1, TextureFormat.RGBA32, false));
            RoundTrip<Vector4, ShaderPropertyVectorHandler>(new Vector4(1, 2, 3, 4));
            RoundTrip<Vector4[], ShaderPropertyVectorArrayHandler>(new[] { new Vector4(1, 2, 3, 4) });
        }

        [Fact]
        public void ColorFloatAndIntegerHandlersRoundTrip()
        {
            RoundTrip<Color, ShaderPropertyColorHandler>(Color.red);
            RoundTrip<float[], ShaderPropertyFloatArrayHandler>(new[] { 1f, 2f });
            RoundTrip<float, ShaderPropertyFloatHandler>(2.5f);
            RoundTrip<int, ShaderPropertyIntegerHandler>(7);
        }

        [Fact]
        public void CanDrawGuiWithinDistanceInFrontOfTheCamera()
        {
            Host.Reset();
            var camera = ComponentScene.Add<Camera>("Camera");
            camera.fieldOfView = 90;
            camera.pixelWidth = camera.pixelHeight = 100;

            // A point 10 ahead and within the distance of 20 lands on the screen centre, with its
            // depth as z.
            Assert.True(camera.CanDrawGui(new Vector3(0, 0, 10), 20, out var screen));
            Assert.Equal(new Vector3(50, 50, 10), screen);
            Assert.False(camera.CanDrawGui(new Vector3(0, 0, -10), 20, out _));
            // At 30 the point is beyond 20, and the out value is reset to default.
            Assert.False(camera.CanDrawGui(new Vector3(0, 0, 30), 20, out screen));
            Assert.Equal(default, screen);

            var anchor = new GameObject("Anchor").transform;
            anchor.position = new Vector3(0, 0, 5);
            // The offset places the point at (1, 0, 5); with a 90 degree view the half-width at
            // depth 5 is 5, so x is 50 + 50 × 1/5 = 60.
            Assert.True(camera.CanDrawGui(anchor, new Vector3(1, 0, 0), 20, out screen));
            Assert.Equal(60f, screen.x, 3);
        }

        [Fact]
        public void TerrainHeightIsInterpolatedFromTheHeightmap()
        {
            Host.Reset();
            var data = new TerrainData { heightmapResolution = 2, size = new Vector3(10, 20, 10) };
            data.SetHeights(0, 0, new float[,] { { 0, 0.5f }, { 0.5f, 1 } });
            // The centre averages the four corners to 0.5; times the height of 20 gives 10.
            Assert.Equal(10f, data.GetLocalHeight(new Vector3(5, 0, 5)), 3);

            var collider = ComponentScene.Add<TerrainCollider>("Terrain", new Vector3(100, 3, 0));
            collider.terrainData = data;
            // The point is (1, 0, 2) from the terrain, 0.1 and 0.2 of its size; interpolation
            // gives 0.15, times 20 is 3, plus the terrain's y of 3 gives 6.
            Assert.Equal(6f, collider.GetWorldPosition(new Vector3(101, 0, 2)), 3);
        }

        [Fact]
        public void RenderTextureExportsPngAndTgaAndRestoresActive()
        {
            Host.Reset();
            var source = new Texture2D(2, 1, TextureFormat.RGBA32, false);
            source.SetPixels(new[] { new Color(1, 0, 0, 0.5f), Color.blue });
            var rt = new RenderTexture(2, 1, 0, GraphicsFormat.R8G8B8A8_UNorm);
            Graphics.Blit(source, rt);
            var previous = new RenderTexture(1, 1, 0, GraphicsFormat.R8G8B8A8_UNorm);
            // GetData must leave this active texture in place.
            RenderTexture.active = previous;

            // Checks the leading signature bytes of the PNG export.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, rt.GetData(true)[..4]);
            Assert.Same(previous, RenderTexture.active);
            // Skips the 18-byte TGA header; the first pixel, red at half alpha, is stored as blue,
            // green, red, alpha.
            Assert.Equal(new byte[] { 0, 0, 255, 128 }, rt.GetData(false, TextureExportFormat.TGA)[18..22]);
            // With the first argument true, that same alpha byte reads 255.
            Assert.Equal(255, rt.GetData(true, TextureExportFormat.TGA)[21]);

            // OpenGL device types report a flipped Y and Vulkan does not.
            Assert.True(GraphicsDeviceType.OpenGLCore.HasFlippedY());
            Assert.True(GraphicsDeviceType.OpenGLES3.HasFlippedY());
            Assert.False(GraphicsDeviceType.Vulkan.HasFlippedY());
        }

        [Fact]
        public void PixelCacheKeepsOrderRotatesAndClampsMip()
        {
            Host.Reset();
            var a = new Texture2D(4, 2, TextureFormat.RGBA32, true);
            var pixels = new Color[8];
            for (int i = 0; i < 8; i++)
            {
                // Red rises with the index, so any reordering is easy to detect.
                pixels[i] = new Color(i / 8f, 0, 0, 1);
            }
            a.SetPixels(pixels);
            a.Apply();
            var b = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            var cache = new PixelCache();

            // Update takes textures, a mip and a rotation; keys keep the given order, and rotation
            // 2 reverses the pixels of the 4 by 2 level.
            cache.Update(new[] { b, a }, 0, 2);
            Assert.Equal(new[] { b, a }, cache.Keys);
            Array.Reverse(pixels);
            Assert.Equal(pixels, cache[a].Pixels);
            Assert.Equal((4, 2), (cache[a].Width, cache[a].Height));

            // Rotation -3 wraps to 1; mip 1 is 2 by 1, and a quarter turn gives width 1, height 2
            // with its two pixels swapped.
            cache.Update(new[] { a }, 1, -3);
            Assert.Equal(1, cache.Rotation);
            var mip = a.GetPixels(1);
            Assert.Equal((1, 2), (cache[a].Width, cache[a].Height));
            Assert.Equal(new[] { mip[1], mip[0] }, cache[a].Pixels);

            // Repeating the same mip and rotation keeps the existing pixel array.
            var kept = cache[a].Pixels;
            cache.Update(new[] { a }, 1, 1);
            Assert.Same(kept, cache[a].Pixels);
            cache.Update(new[] { a, b }, 1, 1);
            Assert.True(cache.ContainsKey(b));

            // Mip 9 is clamped to the last level, 1 by 1.
            cache.Update(new[] { a }, 9, 0);
            Assert.Equal((1, 1), (cache[a].Width, cache[a].Height));
        }
    }
}
