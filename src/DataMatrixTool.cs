/*
 * Turns a text string into a QR-code texture with ZXing and makes it reachable by the name
 * GetTempleImage through a MethodComposer. The constructor registers the entries. GetTempleImage
 * calls Encode, which builds the bit matrix, re-frames it with CutWhiteBorder, converts it to
 * pixels and creates the texture that GetTempleImage then fills.
 */
using UnityEngine;
using ZXing;
using ZXing.Common;
using App;
using FairyGUI;

public class DataMatrixTool : MonoBehaviour
{
    public static string SDKMetaMethodName = "DataMatrixTool";
    public static bool sdkEnable = true;
    public MethodComposer methods = new MethodComposer();

    private void Start()
    {

    }

    private string deviceName;
    private BarcodeReader barcodeReader;

    private bool bScan;
    private bool bCatch;

    private float scanTimer;

    private Quaternion cameraTextureR;
    private Texture2D texture;

    public string resultStr;
    public GImage captureImage;
    public DataMatrixTool()
    {
        methods.RegisterMethod<GImage>("StartUseTool", StartUseTool);
        methods.RegisterMethod("StopUseTool", StopUseTool);

        methods.RegisterMethodR<string, int, int, Texture2D>("GetTempleImage", GetTempleImage);

    }

    private void Update()
    {

    }

    private void ResetValue()
    {
        bScan = false;
        bCatch = false;
    }

    private void StartUseTool(GImage image)
    {


    }

    private void StopUseTool()
    {

    }

    /// <summary>
    /// Pixels are stored row by row at index y * Width + x, with set bits black and clear bits
    /// white. The texture is sized from the re-framed matrix, not from the requested width and
    /// height, and a new one is created on each call.
    /// </summary>
    private Color32[] Encode(string textForEncoding, int width, int height)
    {
        var codeWriter = new MultiFormatWriter();
        var bitMatrix = codeWriter.encode(textForEncoding, ZXing.BarcodeFormat.QR_CODE, width, height);
        bitMatrix = CutWhiteBorder(bitMatrix);

        var color32 = new Color32[bitMatrix.Width * bitMatrix.Height];
        var white = new Color32(255, 255, 255, 255);
        var black = new Color32(0, 0, 0, 255);
        for (var y = 0; y < bitMatrix.Height; y++)
        {
            for (var x = 0; x < bitMatrix.Width; x++)
            {
                if (bitMatrix[x, y])
                {
                    color32[y * bitMatrix.Width + x] = black;
                }
                else
                {
                    color32[y * bitMatrix.Width + x] = white;
                }
            }
        }

        texture = new UnityEngine.Texture2D(bitMatrix.Width, bitMatrix.Height);
        return color32;
    }

    /// <summary>
    /// Encode must run first, because it creates the texture filled here. The returned object is
    /// the one held in the texture field.
    /// </summary>
    private Texture2D GetTempleImage(string keyString, int width, int height)
    {
        Color32[] colors = Encode(keyString, width, height);
        texture.SetPixels32(colors);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// getEnclosingRectangle gives the left, top, width and height of the set modules, and the
    /// result is that rectangle with a 10-module clear margin on each side. For example, an
    /// enclosing width of 100 gives width 110 and a matrix 120 wide, with bit (x, y) copied to (x +
    /// 10, y + 10).
    /// </summary>
    private static BitMatrix CutWhiteBorder(BitMatrix matrix)
    {
        int[] enclosingRect = matrix.getEnclosingRectangle();
        int borderWidth = 10;
        int width = enclosingRect[2] + borderWidth;
        int height = enclosingRect[3] + borderWidth;
        BitMatrix data = new BitMatrix(width + borderWidth, height + borderWidth);
        data.clear();
        for (int x = 0; x < enclosingRect[2]; x++)
        {
            for (int y = 0; y < enclosingRect[3]; y++)
            {
                if (matrix[x + enclosingRect[0], y + enclosingRect[1]])
                {
                    data.flip(x + borderWidth, y + borderWidth);
                }
            }
        }

        return data;
    }
}
