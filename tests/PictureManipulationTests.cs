/*
 * xUnit tests for PictureManipulation built on small bitmaps filled one pixel at a time. Each test
 * runs one operation, then checks the result's size, the saved file or chosen pixel values.
 * VerifierChaquePixel compares a whole changed bitmap against an untouched twin passed through the
 * expected formula.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

public class PictureManipulationTests
{
    static Bitmap Remplie(int width, int height, Color couleur)
    {
        Bitmap b = new Bitmap(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                b.SetPixel(x, y, couleur);
        return b;
    }

    // Chaque pixel a sa propre couleur, pour qu'un décalage entre les lignes se voie.
    static Bitmap Bigarree(int width, int height)
    {
        Bitmap b = new Bitmap(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                b.SetPixel(x, y, Color.FromArgb(40 * x + 10, 60 * y + 5, 200 - 20 * x - 30 * y));
        return b;
    }

    static Image ResizeTo(Image image, int width, int height)
    {
        return PictureManipulation.ResizeImage(image, new Size(width, height));
    }

    [Fact]
    public void SauvegardeJpegRemplaceLeFichierALaQualiteDonnee()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
        try
        {
            // Going from 5x4 to 200x160 keeps the same ratio, so the image fills the whole box and
            // is large enough for the quality setting to change the file size.
            Image image = ResizeTo(Bigarree(5, 4), 200, 160);
            PictureManipulation.SauvegardeJpeg(path, image, 100);
            long grande = new FileInfo(path).Length;

            PictureManipulation.SauvegardeJpeg(path, image, 10);

            Assert.True(new FileInfo(path).Length < grande);
            // The reread image is disposed before the finally block, so the file is no longer held
            // open when it is deleted.
            using (Image relue = Image.FromFile(path))
                Assert.Equal(ImageFormat.Jpeg.Guid, relue.RawFormat.Guid);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Theory]
    [InlineData(200, 100, 50, 25)] // limitée par la largeur
    [InlineData(100, 200, 25, 50)] // limitée par la hauteur
    public void ResizeImageGardeLesProportions(int width, int height, int newWidth, int newHeight)
    {
        // Both inputs must fit a 50x50 box: 200x100 scales by the smaller factor, 50/200, to
        // 50x25.
        Image resultat = ResizeTo(new Bitmap(width, height), 50, 50);

        Assert.Equal(new Size(newWidth, newHeight), resultat.Size);
    }

    [Fact]
    public void AjouterWaterMarkMelangeUnQuartEnBasADroite()
    {
        Bitmap image = Remplie(20, 20, Color.Black);

        // White over black reading 60 to 68, about 64, shows the mark blended at roughly a quarter
        // strength.
        Bitmap resultat = (Bitmap)PictureManipulation.AjouterWaterMark(image, Remplie(4, 4, Color.White));

        // Le waterMark couvre x de 14 à 17 et y de 15 à 18.
        Assert.InRange(resultat.GetPixel(14, 15).R, 60, 68);
        Assert.InRange(resultat.GetPixel(17, 18).R, 60, 68);
        // One pixel past each side of the covered area stays pure black.
        Assert.Equal(0, resultat.GetPixel(13, 15).R);
        Assert.Equal(0, resultat.GetPixel(18, 18).R);
        Assert.Equal(0, resultat.GetPixel(17, 19).R);
        Assert.Equal(0, resultat.GetPixel(14, 14).R);
    }

    [Fact]
    public void AjouterWaterMarkTropGrandEstReduit()
    {
        // 40x10 réduit à 20x5, dessiné à y = 10 - 5 - 1 = 4, sur toute la largeur.
        Bitmap resultat = (Bitmap)PictureManipulation.AjouterWaterMark(Remplie(20, 10, Color.Black), Remplie(40, 10, Color.White));

        Assert.InRange(resultat.GetPixel(10, 6).R, 60, 68);
        Assert.NotEqual(0, resultat.GetPixel(19, 6).R); // le bord réduit est un peu plus pâle
        Assert.Equal(0, resultat.GetPixel(10, 2).R);
    }

    [Theory]
    [InlineData(0, 100)]
    [InlineData(51, 151)]
    public void AdjustBrightnessMatrixAjouteLaValeur(int value, int attendu)
    {
        // Adding 0 to 100 must leave the grey unchanged; adding 51 gives 151, or 150 after
        // truncation.
        Bitmap b = Remplie(3, 3, Color.FromArgb(100, 100, 100));

        PictureManipulation.AdjustBrightnessMatrix(b, value);

        // La matrice de couleur peut tronquer la somme d'une unité.
        Color c = b.GetPixel(1, 1);
        Assert.InRange(c.R, attendu - 1, attendu);
        Assert.InRange(c.G, attendu - 1, attendu);
        Assert.InRange(c.B, attendu - 1, attendu);
    }

    // Largeur 5 : 15 octets de pixels par ligne, donc chaque ligne est rembourrée.
    static void VerifierChaquePixel(Func<Bitmap, bool> operation, Func<Color, Color> attendu)
    {
        // The second identical bitmap stays untouched and gives the input colour of each pixel
        // after b has been changed in place.
        Bitmap original = Bigarree(5, 3);
        Bitmap b = Bigarree(5, 3);

        operation(b);

        for (int y = 0; y < 3; y++)
            for (int x = 0; x < 5; x++)
                Assert.Equal(attendu(original.GetPixel(x, y)).ToArgb(), b.GetPixel(x, y).ToArgb());
    }

    [Fact]
    public void GrayScaleAvecLignesRembourrees()
    {
        VerifierChaquePixel(PictureManipulation.GrayScale, c =>
        {
            // Pixel (0,0) has colour (10,5,200), giving 2.99 + 2.935 + 22.8 = 28.725, which
            // truncates to 28.
            int gray = (int)(.299 * c.R + .587 * c.G + .114 * c.B);
            return Color.FromArgb(gray, gray, gray);
        });
    }

    [Fact]
    public void InvertAvecLignesRembourrees()
    {
        // Pixel (0,0), with colour (10,5,200), must become (245,250,55).
        VerifierChaquePixel(PictureManipulation.Invert, c => Color.FromArgb(255 - c.R, 255 - c.G, 255 - c.B));
    }
}
