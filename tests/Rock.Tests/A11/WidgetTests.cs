/*
 * Checks widget components that size, draw or play content for the UI. Layout and aspect
 * components derive heights and ratios from the shown sprite or texture plus extra space. The
 * rounded images pass their size to the shader, StreamingImage requests texture mips only while it
 * is enabled, and the context menu sorts its blocker under the root canvas. The video player
 * renders into a texture sized to each clip. Each test sets up the objects, makes a change and
 * reads back the derived values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Rock.Tests
{
    public class WidgetTests
    {
        [Fact]
        public void ImageLayoutElementKeepsTheSpriteAspect()
        {
            Host.Reset();
            var rect = Ui.Rect("image", null, 50, 10);
            var layout = rect.gameObject.AddComponent<ImageLayoutElement>();
            layout.Set("m_image", rect.GetComponent<Image>());
            Assert.Equal((-1f, -1f), (layout.preferredHeight, layout.minHeight));
            layout.Image.sprite = Ui.Sprite(200, 100);
            // Width 50 over a 200x100 sprite gives a preferred height of 50*100/200 = 25; the
            // other values are -1 and the priority is 1.
            Assert.Equal((25f, -1f, -1f, 1), (layout.preferredHeight, layout.minHeight, layout.preferredWidth, layout.layoutPriority));
            layout.Set("m_minHeight", true).Set("m_preferredHeight", false);
            // Swapping the flags moves the 25 to minHeight.
            Assert.Equal((-1f, 25f), (layout.preferredHeight, layout.minHeight));
        }

        [Fact]
        public void AspectRatiosFollowImageAndTexture()
        {
            Host.Reset();
            var rect = Ui.Rect("image", null, 50, 10, false);
            var fitter = rect.gameObject.AddComponent<AspectRatioFitter>();
            var image = rect.gameObject.AddComponent<Image>();
            image.sprite = Ui.Sprite(200, 100);
            rect.gameObject.AddComponent<ImageAspectRatio>().Set("m_aspect", fitter).Set("m_image", image).Set("m_extraHeight", 60);
            rect.gameObject.SetActive(true);
            // 200 / (100 + 60 extra height) = 1.25.
            Assert.Equal(200f / 160f, fitter.aspectRatio);
            image.sprite = Ui.Sprite(320, 100);
            rect.sizeDelta = new Vector2(60, 10);
            // After resizing the rect, 320 / (100 + 60) = 2.
            Assert.Equal(2f, fitter.aspectRatio);

            var rawRect = Ui.Rect("raw", null, 50, 10, false);
            var rawFitter = rawRect.gameObject.AddComponent<AspectRatioFitter>();
            var raw = rawRect.gameObject.AddComponent<RawImage>();
            rawRect.gameObject.AddComponent<RawImageAspectRatio>().Set("m_aspect", rawFitter).Set("m_image", raw).Set("m_extraWidth", 10);
            rawRect.gameObject.SetActive(true);
            // With no texture the ratio is 1.
            Assert.Equal(1f, rawFitter.aspectRatio);
            raw.texture = new Texture2D(90, 50);
            rawRect.sizeDelta = Vector2.one;
            // (90 + 10 extra width) / 50 = 2.
            Assert.Equal(2f, rawFitter.aspectRatio);
        }

        [Fact]
        public void RoundedImagesPassTheirSizeInUv1()
        {
            Host.Reset();
            var canvas = Ui.Canvas();
            var image = Ui.Rect("image", canvas.transform, 30, 20).gameObject.AddComponent<RoundedImage>();
            // Adding RoundedImage turns on the TexCoord1 channel, which the mesh's uv2 fills.
            Assert.Equal(AdditionalCanvasShaderChannels.TexCoord1, canvas.additionalShaderChannels);
            var raw = Ui.Rect("raw", canvas.transform, 40, 10).gameObject.AddComponent<RoundedRawImage>();
            foreach (Graphic graphic in new Graphic[] { image, raw })
            {
                graphic.Rebuild(CanvasUpdate.PreRender);
                var mesh = graphic.canvasRenderer.GetMesh();
                Assert.Equal(4, mesh.uv2.Length);
                // All four vertices carry the rect size: 30x20 for the image and 40x10 for the raw
                // image.
                Assert.All(mesh.uv2, uv => Assert.Equal(graphic.rectTransform.rect.size, uv));
            }
        }

        [Fact]
        public void StreamingImageRequestsMipsWhileEnabledAndBuildsItsQuad()
        {
            Host.Reset();
            Texture2D Streaming(int w, int h) => new Texture2D(w, h).Set("m_streamingMipmaps", true);
            var first = Streaming(64, 32);
            var image = Ui.Rect("image", null, 20, 10, false).gameObject.AddComponent<StreamingImage>();
            Assert.Same(Texture2D.whiteTexture, image.mainTexture);
            image.texture = first;
            // While inactive nothing is requested; activation requests level 0.
            Assert.Equal(-1, first.requestedMipmapLevel);
            image.gameObject.SetActive(true);
            Assert.Equal(0, first.requestedMipmapLevel);
            var second = Streaming(8, 8);
            image.texture = second;
            // Swapping textures releases the first request and makes one for the second.
            Assert.Equal((-1, 0), (first.requestedMipmapLevel, second.requestedMipmapLevel));
            image.enabled = false;
            // Disabling releases the request.
            Assert.Equal(-1, second.requestedMipmapLevel);
            image.texture = first;
            image.enabled = true;
            Assert.Equal(0, first.requestedMipmapLevel);

            image.uvRect = new UnityEngine.Rect(0, 0, 0.5f, 1);
            image.SetNativeSize();
            // Half of the 64 width is 32, and the full height is 32, so the native size is 32x32.
            Assert.Equal(new Vector2(32, 32), image.rectTransform.sizeDelta);
            image.Rebuild(CanvasUpdate.PreRender);
            var mesh = image.canvasRenderer.GetMesh();
            Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, mesh.triangles);
            // The quad is centred on the default mid pivot, so vertex 2, the top-right corner, is
            // at half of 32 each way, with uv at the rect's top-right (0.5, 1).
            Assert.Equal(new Vector3(16, 16, 0), mesh.vertices[2]);
            Assert.Equal(new Vector2(0.5f, 1), mesh.uv[2]);
        }

        [Fact]
        public void ContextMenuSortsContentAndBlockerUnderTheRootCanvas()
        {
            Host.Reset();
            var root = Ui.Canvas();
            root.sortingLayerID = 3;
            var menu = Ui.Rect("menu", root.transform, 100, 100, false).gameObject;
            var content = Ui.Rect("content", menu.transform, 100, 100).gameObject.AddComponent<Canvas>();
            content.sortingOrder = 10;
            var blocker = Ui.Rect("blocker", null, 5, 5, false).gameObject.AddComponent<Canvas>();
            var ui = menu.AddComponent<ContextMenuUi>().Set("m_content", content).Set("m_blocker", blocker);

            ui.Show();
            var rect = (RectTransform)blocker.transform;
            // Content takes the root's layer 3; the blocker gets layer 3 and order 9, one below
            // content's 10, with override sorting.
            Assert.Equal((3, 3, 9, true), (content.sortingLayerID, blocker.sortingLayerID, blocker.sortingOrder, blocker.overrideSorting));
            Assert.Same(root.transform, rect.parent);
            Assert.True(blocker.gameObject.activeSelf);
            // The blocker is moved under the root canvas and matches its size.
            Assert.Equal(root.GetComponent<RectTransform>().rect.size, rect.rect.size);
            ui.Hide();
            // Hide deactivates both the menu and the blocker.
            Assert.False(menu.activeSelf || blocker.gameObject.activeSelf);
        }

        [Fact]
        public void UiVideoPlayerRendersClipsIntoASizedTexture()
        {
            Host.Reset();
            var go = new GameObject("video");
            go.SetActive(false);
            var target = go.AddComponent<RawImage>();
            var player = go.AddComponent<VideoPlayer>();
            var video = go.AddComponent<UiVideoPlayer>().Set("m_target", target).Set("m_player", player);
            go.SetActive(true);

            video.Play(new VideoClip { width = 640, height = 360 });
            var texture = (RenderTexture)target.texture;
            // Play makes one RenderTexture at the clip size, shared by the image and the player.
            Assert.Same(texture, player.targetTexture);
            Assert.Equal((640, 360, true), (texture.width, texture.height, player.isPlaying));
            texture.Create();
            video.Play(new VideoClip { width = 320, height = 240 });
            Assert.Same(texture, target.texture);
            // A new clip resizes the same texture, which stays created.
            Assert.Equal((320, 240, true), (texture.width, texture.height, texture.IsCreated()));
            video.Play(null);
            Assert.False(player.isPlaying);
            go.SetActive(false);
            // Deactivating releases the texture; destroying the object destroys it after a frame.
            Assert.False(texture.IsCreated());
            Object.Destroy(go);
            Host.Frame();
            Assert.True(texture == null);
        }
    }
}
