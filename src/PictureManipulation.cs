using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

public class PictureManipulation
{
    /// <summary>
/// Cette méthode est utilisée pour sauvegarder une image au format JPEG en modifiant la possiblité de restauration de celle-ci
/// </summary>
/// <param name="path">Le lien vers l'image que l'on est entrain de manipuler</param>
/// <param name="image">L'image que l'ont est en train de manipuler</param>
/// <param name="qualite">La qualité de l'image que l'on veut manipuler.  La tranche acceptable est entre 0 et 100 (Full qualité.) Sauvegarder son image en 100 donne 
/// de meilleurs résultats que de sauvegarder en bitmap étant donné que bitmap cherche à conserver les pixels dans une très haute qualité</param>
    public static void SauvegardeJpeg(string path, Image image, long qualite)
    {
        EncoderParameter param = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qualite);
        ImageCodecInfo codec = obtenirCodec("image/jpeg");

        //précaution au cas ou il ne trouve pas l'image 
        if (codec == null) return;

        EncoderParameters parametre = new EncoderParameters(1);
        parametre.Param[0] = param;

        //S'assure qu'il ne restera rien de l'image électronique avant de la sauvegarder
        try
        {
            // File.Delete does nothing if the file is missing. If it throws, the finally block
            // still saves the image, and the exception then reaches the caller.
            File.Delete(path);
        }
        finally
        {
            //finalement, on peux sauvegarder l'image
            image.Save(path, codec, parametre);
        }
    }

    /// <summary>
/// Cette méthode va aller chercher le informations sur les différents formats d'image pour obtenir le type de format que l'on veut.
/// </summary>
/// <param name="typeFichier">Le type de fichier que l'on veut</param>
/// <returns>Une classe qui contient les informations nous permettant de déterminer le type d'image</returns>
    private static ImageCodecInfo obtenirCodec(string typeFichier)
    {
        ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();

        for (int j = 0; j < codecs.Length; j++)
            if (codecs[j].MimeType == typeFichier)
                return codecs[j];

        return null;
    }

    /// <summary>
/// Cette méthode sert à redimensionner l'image initiale.
/// </summary>
/// <param name="image">L'image que l'on est entrain de manipuler</param>
/// <param name="grosseur">La dimension que l'on veut.  Prend le param de grosseur initial</param>
/// <returns>L'image finale redimensionnée selon les besoins.</returns>
    public static Image ResizeImage(Image image, Size grosseur)
    {
        //on obtient les dimentions de l'image que l'on est entrain de manipuler
        int width = image.Width;
        int height = image.Height;

        //on obtient le ratio et la dimension que l'on veut
        float ratio = 0;
        float heigthRatio = 0;
        float widthRatio = 0;

        widthRatio = (float)grosseur.Width / width;
        heigthRatio = (float)grosseur.Height / height;

        //on garde le plus petit des deux ratios pour conserver les proportions
        if (heigthRatio < widthRatio)
        {
            ratio = heigthRatio;
        }
        else
        {
            ratio = widthRatio;
        }

        //obtient les nouvelles dimensions que l'on veut
        int newWidth = (int)(width * ratio);
        int newHeight = (int)(height * ratio);

        //on redimensionne l'image pour respecter les nouvelles dimensions
        Image returnImage = new Bitmap(newWidth, newHeight);
        Graphics g = Graphics.FromImage(returnImage);

        //implémente l'interpolation bicubic qui est le meilleur type d'interpolation pour le redimentionnement
        //https://docs.microsoft.com/en-us/dotnet/api/system.drawing.drawing2d.interpolationmode?view=net-5.0 pour identifier les différentes méthodes d'interpolation
        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

        //on utilise la méthode des graphs pour redimensionner l'image finale
        g.DrawImage(image, 0, 0, newWidth, newHeight);
        g.Dispose();

        return returnImage;
    }

    /// <summary>
/// Cette méthode prend une image et un waterMark et ajoute le waterMark sur l'image que l'on est entrain de manipuler.
/// </summary>
/// <param name="image">L'image que l'on est entrain de manipuler</param>
/// <param name="waterMark">Le waterMark (une petite image qui montre un nom ou un statut de droits d'auteur, par exemple) à ajouter à l'image que l'on est en train de manipuler</param>
/// <returns>L'image que l'on est entrain de manipuler avec le waterMark ajouter</returns>
    public static Image AjouterWaterMark(Image image, Image waterMark)
    {
        // ResizeImage keeps the proportions, so a watermark that is too wide or too tall is shrunk
        // until it fits inside the image.
        Image waterMarkReduit = null;
        if (waterMark.Width > image.Width || waterMark.Height > image.Height)
        {
            waterMark = waterMarkReduit = ResizeImage(waterMark, image.Size);
        }

        // bitmap de l'image que l'on est entrain de manipuler
        Graphics imageGraph = Graphics.FromImage(image);

        //définir les paramètres de l'image
        Bitmap imageFilter = new Bitmap(waterMark.Width, waterMark.Height);

        //Obtenir les attributs de l'image que l'on veut
        Graphics filterGraph = Graphics.FromImage(imageFilter);

        //Appliquer une opacité au watermark pour ne pas cacher l'image que l'on est entrain de manipuler

        //On crée une matrice de couleur avec l'opacité que l'on veut via *.Matrix33*
        ColorMatrix ImageOpacity = new ColorMatrix();
        // Matrix33 scales the alpha channel, so the watermark is drawn at a quarter of its own
        // opacity.
        ImageOpacity.Matrix33 = 0.25f;

        //On crée les attributs d'image
        ImageAttributes attributes = new ImageAttributes();

        //On définit les couleurs via les matrices
        attributes.SetColorMatrix(ImageOpacity, ColorMatrixFlag.Default,
            ColorAdjustType.Bitmap);

        //On dessine l'image de filtre avec les dimensions de celle-ci
        filterGraph.DrawImage(waterMark, new Rectangle(0, 0, imageFilter.Width,
            imageFilter.Height), 0, 0, imageFilter.Width, imageFilter.Height,
            GraphicsUnit.Pixel, attributes);

        filterGraph.Dispose(); //libérer les ressources qui sont plus utiles pour ce calcul de couleur.
        attributes.Dispose();
        if (waterMarkReduit != null) waterMarkReduit.Dispose();

        // The watermark is drawn 2 pixels in from the right edge and 1 pixel up from the bottom,
        // or against the left or top edge when it is too large to leave that margin.
        // The image passed in is drawn on and returned.
        imageGraph.DrawImage(imageFilter, Math.Max(0, image.Width - imageFilter.Width - 2), Math.Max(0, image.Height - imageFilter.Height - 1));
        imageGraph.Dispose(); 
        imageFilter.Dispose();
        return image;
    }

    /// <summary>
/// Méthode pour ajuster la luminosité en utilisant une matrice de couleur
/// </summary>
/// <param name="img">L'image que l'on est entrain de manipuler</param>
/// <param name="value">La valeur de luminosité (0 = la valeur ne change pas, 255=Lumnosité maximale, entre 0 et 255 = Luminosité entre 0-255% de la valeur maximale)</param>
    public static void AdjustBrightnessMatrix(Bitmap img, int value)
    {
        if (value == 0) return;

        //On calcule les valeurs max du bitmap avec la valeur 255
        float b = value / 255f;

        //on crée les données de luminosité sur les points X,Y,Z
        float[][] ptArray =
        {
            new float[] {1, 0, 0, 0, 0},
            new float[] {0, 1, 0, 0, 0},
            new float[] {0, 0, 1, 0, 0},
            new float[] {0, 0, 0, 1, 0},
            new float[] {b, b, b, 1, 1}
        };

        //on applique la matrice
        ColorMatrix clrMatrix = new ColorMatrix(ptArray);
        //on utilise ImageAttribute qui contient des informations sur le rendu de l'image
        ImageAttributes imgAttributes = new ImageAttributes();
        //on obtient les dimensions de l'image bitmap
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        //on utilises les dimention
        Graphics g = Graphics.FromImage(img);

        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        imgAttributes.SetColorMatrix(clrMatrix);
        // The bitmap is drawn onto itself through the colour matrix, so it is changed in place.
        g.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel,
                   imgAttributes);
        imgAttributes.Dispose();
        g.Dispose();
    }

    /// <summary>
/// Cette méthode prend un Bitmap et en met la saturation à 0
/// </summary>
/// <param name="b">Le Bitmap</param>
/// <returns>En vrai, ça return jamais false mais je l'avais mis au cas ou</returns>
    unsafe public static bool GrayScale(Bitmap b)
    {
        // GDI+ still lies to us - the return format is BGR, NOT RGB.
        Rectangle rectangle = new Rectangle(0, 0, b.Width, b.Height);
        BitmapData dataBitmap = b.LockBits(rectangle, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
        int stride = dataBitmap.Stride;
        System.IntPtr firstLine = dataBitmap.Scan0;
        unsafe
        {
            byte* scan0 = (byte*)(void*)firstLine;

            // Each row in the locked buffer is Stride bytes long, which can be more than Width * 3
            // because rows are padded. padding is the number of extra bytes skipped after each
            // row. For example, with a width of 5 there are 15 pixel bytes, so a stride of 16
            // gives padding = 1.
            int padding = stride - b.Width * 3;
            byte red, green, blue;
            byte gray;

            for (int y = 0; y < b.Height; ++y)
            {
                for (int x = 0; x < b.Width; ++x)
                {
                    // The 24bpp buffer stores each pixel as blue, green, red, so offset 0 is blue
                    // and offset 2 is red.
                    blue = scan0[0];
                    green = scan0[1];
                    red = scan0[2];

                    // The weights add up to 1, so gray stays within 0 to 255. The cast to byte
                    // drops the fraction.
                    gray = (byte)(.299 * red + .587 * green +
                                  .114 * blue);

                    scan0[0] = gray;
                    scan0[1] = gray;
                    scan0[2] = gray;

                    scan0 += 3;
                }

                scan0 += padding;
            }
        }
        // The buffer was locked ReadWrite, so the changed bytes are written back into the bitmap
        // here.
        b.UnlockBits(dataBitmap);

        return true;
    }

    /// <summary>
/// Invertis l'image
/// </summary>
/// <param name="b">Bitmap de l'image</param>
/// <returns>Retourne toujours true</returns>
    unsafe public static bool Invert(Bitmap b)
    {
        // GDI+ still lies to us - the return format is BGR, NOT RGB.
        BitmapData bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height),
                                       ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

        int stride = bmData.Stride;
        System.IntPtr Scan0 = bmData.Scan0;

        unsafe
        {
            byte* p = (byte*)(void*)Scan0;

            // The channel order does not matter for inversion, so each row is treated as Width * 3
            // plain bytes and the row padding is then skipped.
            int nOffset = stride - b.Width * 3;
            int nWidth = b.Width * 3;

            for (int y = 0; y < b.Height; ++y)
            {
                for (int x = 0; x < nWidth; ++x)
                {
                    // Each byte becomes 255 minus itself, so inverting twice gives back the
                    // original image.
                    p[0] = (byte)(255 - p[0]);
                    ++p;
                }
                p += nOffset;
            }
        }

        b.UnlockBits(bmData);

        return true;
    }
}
