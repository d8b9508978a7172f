/*
 * Command-line demo that takes an image path, a watermark image path and an output folder, creates
 * the folder if needed, and writes five JPEGs at quality 90, printing each path; any argument
 * count other than three prints usage and returns 1.
 */
using System;
using System.Drawing;
using System.IO;

// Exemple : applique chaque opération de PictureManipulation à sa propre copie de l'image
// et sauvegarde chaque résultat en JPEG dans le dossier donné.
class Example
{
    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.WriteLine("usage: Example.exe IMAGE WATERMARK OUTDIR");
            return 1;
        }

        Image image = Image.FromFile(args[0]);
        Image waterMark = Image.FromFile(args[1]);
        Directory.CreateDirectory(args[2]);

        // These three operations change the Bitmap they are given, so each one starts from a new
        // Bitmap built from the loaded image.
        Bitmap brightness = new Bitmap(image);
        PictureManipulation.AdjustBrightnessMatrix(brightness, 80);
        Bitmap grayScale = new Bitmap(image);
        PictureManipulation.GrayScale(grayScale);
        Bitmap invert = new Bitmap(image);
        PictureManipulation.Invert(invert);

        // Integer halving, so a 641x480 image asks for 320x240.
        Sauvegarder(args[2], "resize.jpg", PictureManipulation.ResizeImage(image, new Size(image.Width / 2, image.Height / 2)));
        Sauvegarder(args[2], "watermark.jpg", PictureManipulation.AjouterWaterMark(new Bitmap(image), waterMark));
        Sauvegarder(args[2], "brightness.jpg", brightness);
        Sauvegarder(args[2], "grayscale.jpg", grayScale);
        Sauvegarder(args[2], "invert.jpg", invert);
        return 0;
    }

    static void Sauvegarder(string dossier, string nom, Image image)
    {
        string path = Path.Combine(dossier, nom);
        PictureManipulation.SauvegardeJpeg(path, image, 90);
        Console.WriteLine(path);
    }
}
