// Stand-in for the Tastybits native gallery plug-in (Tastybits.NativeGallery): the gallery has no pictures, so nothing is ever picked and the pick callback is not called.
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

        // The picker closes without a choice: the callback (picked texture and its orientation) never runs.
        public static void OpenGallery(Action<Texture2D, ImageOrientation> callback)
        {
        }
    }

    public static class AndroidGallery
    {
        public static NativeGalleryController.LoadImageMethods LoadImageMethod;
    }
}
