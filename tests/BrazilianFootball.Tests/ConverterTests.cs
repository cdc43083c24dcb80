/*
 * Checks the Core value converters. Each one is built through its parameterless constructor and
 * called through IMvxValueConverter with the invariant culture and no parameter. Text results,
 * including null for empty input, are compared directly. Colour results are cast to
 * System.Drawing.Color and compared with a named colour.
 */
using BrazilianFootball.Core.Converters;
using MvvmCross.Converters;
using System;
using System.Drawing;
using System.Globalization;
using Xunit;

namespace BrazilianFootball.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Each call makes a new converter, so no state carries between cases. The target type
        /// passed is object in every call, and no case supplies a parameter.
        /// </summary>
        private static object Converte(Type conversor, object valor, object parametro = null)
        {
            var converter = (IMvxValueConverter)Activator.CreateInstance(conversor);
            return converter.Convert(valor, typeof(object), parametro, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each row gives the converter, the input and the expected output. For example,
        /// StatusDescConverter turns status 3 into "intervalo" and status 0 into an empty string,
        /// and the image converters give null for an empty name.
        /// </summary>
        [Theory]
        [InlineData(typeof(ImageSourceConverter), "São Paulo", "saopaulo")]
        [InlineData(typeof(ImageSourceConverter), "Atlético-MG", "atletico_mg")]
        [InlineData(typeof(ImageSourceConverter), "", null)]
        [InlineData(typeof(ImageVariacaoConverter), "+", "iconup")]
        [InlineData(typeof(ImageVariacaoConverter), "-", "icondown")]
        [InlineData(typeof(ImageVariacaoConverter), "=", "iconequal")]
        [InlineData(typeof(ImageVariacaoConverter), "", null)]
        [InlineData(typeof(ImageURLSourceConverter), "https://img.example/a.jpg", "https://img.example/a.jpg")]
        [InlineData(typeof(ImageURLSourceConverter), "", null)]
        [InlineData(typeof(JogoVisibilityConverter), true, "visible")]
        [InlineData(typeof(JogoVisibilityConverter), false, "gone")]
        [InlineData(typeof(StringReverseConverter), "abc", "cba")]
        [InlineData(typeof(StringReverseConverter), null, "")]
        [InlineData(typeof(StatusDescConverter), 1, "1º tempo")]
        [InlineData(typeof(StatusDescConverter), 2, "2º tempo")]
        [InlineData(typeof(StatusDescConverter), 3, "intervalo")]
        [InlineData(typeof(StatusDescConverter), 4, "finalizado")]
        [InlineData(typeof(StatusDescConverter), 0, "")]
        [InlineData(typeof(StatusBgConverter), 2, "res:bg_green_radius_10dp")]
        [InlineData(typeof(StatusBgConverter), 3, "res:bg_blue_radius_10dp")]
        [InlineData(typeof(StatusBgConverter), 4, "res:bg_gray_radius_10dp")]
        [InlineData(typeof(StatusJogoVisibilityConverter), 0, "gone")]
        [InlineData(typeof(StatusJogoVisibilityConverter), 2, "visible")]
        public void ConverteTexto(Type conversor, object valor, string esperado)
        {
            Assert.Equal(esperado, Converte(conversor, valor));
        }

        [Theory]
        [InlineData(typeof(TextColorConverter), 1, "Green")]
        [InlineData(typeof(TextColorConverter), 2, "Blue")]
        [InlineData(typeof(TextColorConverter), 3, "Orange")]
        [InlineData(typeof(TextColorConverter), 4, "Red")]
        [InlineData(typeof(TextColorConverter), 0, "Black")]
        [InlineData(typeof(StatusDescColorConverter), 1, "ForestGreen")]
        [InlineData(typeof(StatusDescColorConverter), 2, "ForestGreen")]
        [InlineData(typeof(StatusDescColorConverter), 3, "Blue")]
        [InlineData(typeof(StatusDescColorConverter), 4, "Black")]
        public void ConverteCor(Type conversor, int valor, string esperado)
        {
            // Color.FromName gives a known colour, and System.Drawing.Color equality also compares
            // the name and the known-colour state. So a converter returning a colour built from
            // the same ARGB values would not pass; it must return the named colour itself.
            Assert.Equal(Color.FromName(esperado), (Color)Converte(conversor, valor));
        }
    }
}
