using System;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>Small helpers that build scene objects the way the Unity editor would.</summary>
    internal static class Ui
    {
        public static GameObject Obj(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform);
            return go;
        }

        public static GameObject Hidden(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static Text Txt(GameObject parent, string name, string text = "")
        {
            var t = Obj(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Img(GameObject parent, string name, float width = 100, float height = 100)
        {
            var image = Obj(name, parent).AddComponent<Image>();
            image.sprite = new Sprite(name);
            image.rectTransform.sizeDelta = new Vector2(width, height);
            return image;
        }

        /// <summary>An input field; with shown = true it also gets a child "Text" as its textComponent.</summary>
        public static InputField Field(GameObject parent, string name, bool shown = false)
        {
            var field = Obj(name, parent).AddComponent<InputField>();
            if (shown) field.textComponent = Txt(field.gameObject, "Text");
            return field;
        }

        /// <summary>A button: an Image, the host's click binding (if any) and a child "Text" with its label.</summary>
        public static GameObject Btn(GameObject parent, string name, Action onClick, string label)
        {
            var go = Img(parent, name).gameObject;
            if (onClick != null) go.AddComponent<Button>().onClick = onClick;
            Txt(go, "Text", label);
            return go;
        }

        public static Sprite[] Sprites(string name, int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = new Sprite(name + (i + 1));
            return sprites;
        }
    }
}
