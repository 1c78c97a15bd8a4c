namespace Moments.Encoder
{
    using UnityEngine;

    /// <summary>
    /// One captured frame for the GIF encoder: its size plus its pixel colours.
    /// </summary>
    public class GifFrame {

            /// <summary>
            /// Width of picture
            /// </summary>
            public int Width;

            /// <summary>
            /// Height of picture
            /// </summary>
            public int Height;

            /// <summary>
            /// Color value array of the picture
            /// </summary>
            public Color32[] Data;
    }
}
