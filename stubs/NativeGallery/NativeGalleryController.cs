// Stand-in for the Tastybits native gallery plug-in (Tastybits.NativeGallery): the gallery has no pictures, so the pick
// callback gets no texture, unless a test has put one in PickedImage.
using System;
using UnityEngine;

namespace Tastybits.NativeGallery
{
    public enum ImageOrientation
    {
        Unknown,
        Up
    }

    public class NativeGalleryController
    {
        public enum LoadImageMethods
        {
            WWWLoading
        }

        static NativeGalleryController current;

        public static NativeGalleryController instance
        {
            get
            {
                if (current == null)
                {
                    current = new NativeGalleryController();
                }
                return current;
            }
        }

        public LoadImageMethods LoadImageMethod;

        // The picture a test has chosen to be picked; null: the user picks nothing.
        public static Texture2D PickedImage;

        // The picker closes at once and hands back the picked texture (null when none) and its orientation.
        public static void OpenGallery(Action<Texture2D, ImageOrientation> callback)
        {
            if (callback != null)
            {
                callback(PickedImage, ImageOrientation.Up);
            }
        }
    }

    public static class AndroidGallery
    {
        public static NativeGalleryController.LoadImageMethods LoadImageMethod;
    }
}
