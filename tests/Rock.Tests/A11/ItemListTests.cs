/*
 * Checks the item-collection UI types, which wrap a template element and give each data item a
 * child copy of it. Copies are reused on refill, and copies left over are hidden rather than
 * destroyed. The tests read copies back through Storage, where BackingStore holds every pooled
 * copy and Elements only those in use, and compare what each copy received through SetData. A
 * GenericItemCollection also fills copies through a handler delegate, and each copy can look up
 * its listed components by type or index.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rock.Tests
{
    public class ItemListTests
    {
        /// <summary>
        /// Keeps the int it was handed so a test can read back what the collection passed to each
        /// copy.
        /// </summary>
        class IntItem : ItemElement<int>
        {
            public int Value;

            public override void SetData(in int data) => Value = data;
        }

        /// <summary>
        /// Joins the tuple into one string, so ("x", 1) reads back as "x1".
        /// </summary>
        class PairItem : ItemElement<(string, int)>
        {
            public string Value;

            public override void SetData(in (string, int) data) => Value = data.Item1 + data.Item2;
        }

        /// <summary>
        /// Adds T to a new 10x10 child of the list, giving each collection its own template object.
        /// </summary>
        static T Template<T>(Transform list) where T : Component
        {
            return Ui.Rect("template", list, 10, 10).gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Lists each pooled copy's sprite in order, with null for a hidden copy, so reused and
        /// hidden slots both show.
        /// </summary>
        static Sprite[] Sprites(ItemCollectionStorage<ItemElement<Sprite>> storage)
        {
            return storage.BackingStore.Items().Select(e => e.gameObject.activeSelf ? e.GetComponent<Image>().sprite : null).ToArray();
        }

        [Fact]
        public void ItemCollectionPoolsElementsFromItsTemplate()
        {
            Host.Reset();
            var list = Ui.Rect("list", null, 100, 100);
            var template = Ui.Rect("template", list, 10, 10).gameObject;
            var templateImage = template.AddComponent<Image>();
            var collection = new ItemCollection<Sprite>(template.AddComponent<SpriteItemUi>().Set("m_image", templateImage));
            Sprite a = Ui.Sprite(1, 1), b = Ui.Sprite(2, 2), c = Ui.Sprite(3, 3);

            collection.Add(a);
            collection.Add(b);
            Assert.False(template.activeSelf);
            Assert.Null(templateImage.sprite);
            // Three children: the hidden template plus one copy per sprite, while the template's
            // own image stays empty.
            Assert.Equal(3, list.childCount);
            Assert.Equal(new[] { a, b }, Sprites(collection.Storage));
            // The block clears and refills with one item, so afterwards the second copy is hidden,
            // not destroyed, and the list reads c then null.
            using (collection.Clear())
                collection.Add(c);
            Assert.Equal(new[] { c, null }, Sprites(collection.Storage));
            collection.SetData(new List<Sprite> { b, a }.GetEnumerator());
            Assert.Equal(new[] { b, a }, Sprites(collection.Storage));
            // Refilling with two items reuses both copies, so no child is added.
            Assert.Equal(3, list.childCount);

            collection.Destroy();
            Host.Frame();
            // After Destroy and a frame, only one child is left under the list.
            Assert.Equal(1, list.childCount);
        }

        [Fact]
        public void ItemCollectionExtensionsFilterPairAndCount()
        {
            Host.Reset();
            var list = Ui.Rect("list", null, 100, 100);
            var ints = new ItemCollection<int>(Template<IntItem>(list));
            int[] Values(ItemCollectionStorage<ItemElement<int>> s) => s.Elements.Items().Select(e => ((IntItem)e).Value).ToArray();

            // Gives three elements counting up from 2.
            ints.SetData(3, 2);
            Assert.Equal(new[] { 2, 3, 4 }, Values(ints.Storage));
            ints.SetData(new List<int> { 1, 2, 3, 4 }.GetEnumerator(), x => x % 2 == 0);
            Assert.Equal(new[] { 2, 4 }, Values(ints.Storage));
            // The filter keeps 2 and 4, but BackingStore still holds three copies, with the third
            // hidden.
            Assert.Equal(new[] { true, true, false }, ints.Storage.BackingStore.Items().Select(e => e.gameObject.activeSelf));

            var typed = new ItemCollection<int, IntItem>(Template<IntItem>(list));
            // With only a count given, the values start at 0.
            typed.SetData(2);
            Assert.Equal(new[] { 0, 1 }, typed.Storage.Elements.Items().Select(e => e.Value));

            var pairs = new ItemCollection<(string, int)>(Template<PairItem>(list));
            // Each int that passes the filter is paired with "x", so 2 is dropped.
            pairs.SetData("x", new List<int> { 1, 2, 3 }.GetEnumerator(), x => x != 2);
            Assert.Equal(new[] { "x1", "x3" }, pairs.Storage.Elements.Items().Select(e => ((PairItem)e).Value));
        }

        [Fact]
        public void GenericItemCollectionFillsElementsThroughItsHandler()
        {
            Host.Reset();
            var list = Ui.Rect("list", null, 100, 100);
            var template = Template<GenericItemElement>(list);
            var label = Ui.Rect("label", template.transform, 10, 10).gameObject.AddComponent<TextMeshProUGUI>();
            var image = template.gameObject.AddComponent<Image>();
            // Components lists the label, image and transform, and TryGet on a copy searches the
            // copy's own versions of these.
            template.Components = new Component[] { label, image, template.transform };
            var sprite = Ui.Sprite(4, 4);
            var collection = new GenericItemCollection<string>(template);
            collection.UpdateHandler = (element, text) =>
            {
                element.SetText(text);
                element.SetImage(sprite);
            };

            var added = collection.Add("one");
            Assert.True(added.TryGet<TMP_Text>(out var text));
            Assert.Equal("one", text.text);
            // The template's label stays unset, so the text went only to the copy.
            Assert.Null(label.text);
            // The copy has its own Image, not the template's, and the handler's sprite shows as
            // its overrideSprite.
            Assert.True(added.TryGet<Image>(out var addedImage) && addedImage != image);
            Assert.Same(sprite, addedImage.overrideSprite);
            Assert.True(added.TryGet<Component>(2, out var third) && third == added.transform);
            Assert.False(added.TryGet<Image>(1, out _));
            using (collection.Clear()) { }
            // An empty Clear block leaves every copy hidden.
            Assert.False(added.gameObject.activeSelf);
        }
    }
}
