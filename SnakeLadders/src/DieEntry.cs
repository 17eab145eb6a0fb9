/*
 * A WPF TextBlock that shows a pair of die values as " a, b ", colouring and sizing each die
 * separately, and keeps the values, brushes and a weight as plain properties. The default
 * constructor marks both dice as -1 with the text "Unknown", and the copy constructor duplicates
 * another entry.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SnakeLadders
{
    class DieEntry : TextBlock, INotifyPropertyChanged
    {
        public int Die1 { get; set; }
        public Brush Brush1 { get; set; }
        public int Die2 { get; set; }
        public Brush Brush2 { get; set; }
        public int Weight { get; set; }

        public DieEntry()
        {
            Die1 = -1;
            Brush1 = Brushes.Black;
            Die2 = -1;
            Brush2 = Brushes.Black;
            Text = "Unknown";
            Weight = 0;
        }

        /// <summary>
        /// Only Text's plain characters are copied, so the per-die colours, sizes and bolding from
        /// the source's inline runs do not carry over.
        /// </summary>
        public DieEntry( DieEntry aFrom )
        {
            Die1 = aFrom.Die1;
            Brush1 = aFrom.Brush1;
            Die2 = aFrom.Die2;
            Brush2 = aFrom.Brush2;
            Text = aFrom.Text;
            Weight = aFrom.Weight;
        }

        /// <summary>
        /// Any die shown at a size other than UnusedSize is drawn bold.
        /// </summary>
        private const int OkaySize = 24;
        private const int UnusedSize = 22;
        private const int FailSize = 20;


        public DieEntry( int aDie1, Brush aBrush1, int aFontSize1, int aDie2, Brush aBrush2, int aFontSize2 )
        {
            Die1 = aDie1;
            Brush1 = aBrush1;
            Die2 = aDie2;
            Brush2 = aBrush2;

            // Dice 3 and 5 display as " 3, 5 ", each number in its own styled run.
            Inlines.Add( " " );
            Run tDie1 = new Run( aDie1.ToString() );
            tDie1.Foreground = Brush1;
            // For example, a size of 24 (OkaySize) gives bold 24-point text, while 22 keeps normal
            // weight.
            if( aFontSize1 != UnusedSize )
            {
                tDie1.FontWeight = FontWeights.Bold;
            }
            tDie1.FontSize = aFontSize1;
            Inlines.Add( tDie1 );
            Inlines.Add( ", " );

            Run tDie2 = new Run( aDie2.ToString() );
            tDie2.Foreground = Brush2;
            if( aFontSize2 != UnusedSize )
            {
                tDie2.FontWeight = FontWeights.Bold;
            }
            tDie2.FontSize = aFontSize2;
            Inlines.Add( tDie2 );
            Inlines.Add( " " );


            Weight = 0;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
