using JetBrains.Annotations;

namespace BravoMex.AndroidGoodies {
    /// <summary>
    ///     The format in which we want to get the image from gallery.
    ///     https://developer.android.com/reference/android/graphics/Bitmap.CompressFormat
    /// </summary>
    [PublicAPI]
    public enum ImageFormat {
        [PublicAPI]
        PNG,
        [PublicAPI]
        JPEG
    }

    /// <summary>
    ///     Allows you to specify to which format will image be resized on the android side
    /// </summary>
    [PublicAPI]
    public enum ImageResultSize {
        /// <summary>
        /// Original is 0; every other value is its pixel limit, so casting to int gives the size,
        /// e.g. Max512 gives 512.
        /// </summary>
        [PublicAPI]
        Original = 0,

        [PublicAPI]
        Max256 = 256,

        [PublicAPI]
        Max512 = 512,

        [PublicAPI]
        Max1024 = 1024,

        [PublicAPI]
        Max2048 = 2048
    }
}
