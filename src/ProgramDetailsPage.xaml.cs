/*
 * Shows the details of one radio program for a given weekday. The constructor loads the XAML
 * layout, then fills it through UpdateContent and sets the page title. UpdateContent builds two
 * formatted labels, one for the program and one for the DJ, from spans that get fonts and sizes by
 * runtime platform and device idiom. It then picks a program image and a DJ image for the day.
 * InitializeComponent must run before UpdateContent, because the labels and images it writes to
 * are created by the XAML load.
 */
namespace Radio_iOS.Views
{
    using System;

    using Radio_iOS.Classes;
    using Radio_iOS.Enums;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// This is the class for the ProgramDetailsPage.xaml.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgramDetailsPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramDetailsPage"/> class.
        /// </summary>
        /// <param name="programInfo">The program information for the given program.</param>
        /// <param name="day">The day of the week that the program airs.</param>
        public ProgramDetailsPage(ProgramInfo programInfo, Days day)
        {
            // Creates programLabel, djLabel, programImage and djImage from the XAML, so calling
            // UpdateContent before this would dereference null fields.
            this.InitializeComponent();

            this.UpdateContent(programInfo, day);

            // Days.ToString gives the enum member name, so Days.Monday with a DjName of "Night
            // Owl" produces the title "Monday with Night Owl".
            this.Title = day.ToString() + " with " + programInfo.DjName;
        }

        /// <summary>
        /// This method updates the content on the page with the given program info and day.
        /// </summary>
        /// <param name="programInfo">The program info for the given program.</param>
        /// <param name="day">The day of the week that the given program airs.</param>
        private void UpdateContent(ProgramInfo programInfo, Days day)
        {
            // Builds the necessary info to display the program Information.
            FormattedString programFormattedString = new FormattedString();

            Span programSpan = new Span();
            // Each span in this label starts with a newline, which stacks the program name, DJ
            // name, times and description as separate lines inside one label.
            programSpan.Text = "\n" + programInfo.ProgramName;
            programSpan.ForegroundColor = Color.FromHex("1896af");
            programSpan.FontAttributes = FontAttributes.Bold;
            // Adds to whatever FontSize the new span starts with, so the heading is 6 above that
            // starting value; the tablet step below adds 10 more, for 16 in total.
            programSpan.FontSize = programSpan.FontSize + 6;
            // The platform checks are separate ifs, so on a platform other than Android or iOS the
            // FontFamily keeps its default. The Android value uses the file#family form to name a
            // bundled font file.
            if (Device.RuntimePlatform == "Android")
            {
                programSpan.FontFamily = "gothic.ttf#gothic";
            }

            if (Device.RuntimePlatform == "iOS")
            {
                programSpan.FontFamily = "Optima-Regular";
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                programSpan.FontSize = programSpan.FontSize + 10;
            }

            programFormattedString.Spans.Add(programSpan);

            Span nameSpan = new Span();
            // The trailing newline, together with the next span's leading newline, leaves an empty
            // line between the DJ name and the air times.
            nameSpan.Text = "\n" + programInfo.DjName + "\n";
            nameSpan.ForegroundColor = Color.FromHex("1896af");
            nameSpan.FontAttributes = FontAttributes.Bold;
            nameSpan.FontSize = nameSpan.FontSize + 2;
            if (Device.RuntimePlatform == "Android")
            {
                nameSpan.FontFamily = "gothic.ttf#gothic";
            }

            if (Device.RuntimePlatform == "iOS")
            {
                nameSpan.FontFamily = "Optima-Regular";
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                nameSpan.FontSize = nameSpan.FontSize + 10;
            }

            programFormattedString.Spans.Add(nameSpan);

            Span startEndSpan = new Span();
            // Both times are concatenated through ToString, so a StartTime of "8pm" and an EndTime
            // of "10pm" render as "8pm - 10pm".
            startEndSpan.Text = "\n" + programInfo.StartTime + " - " + programInfo.EndTime + "\n";
            startEndSpan.ForegroundColor = Color.FromHex("1896af");
            startEndSpan.FontAttributes = FontAttributes.Bold;
            startEndSpan.FontSize = startEndSpan.FontSize + 2;
            if (Device.RuntimePlatform == "Android")
            {
                startEndSpan.FontFamily = "gothic.ttf#gothic";
            }

            if (Device.RuntimePlatform == "iOS")
            {
                startEndSpan.FontFamily = "Optima-Regular";
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                startEndSpan.FontSize = startEndSpan.FontSize + 10;
            }

            programFormattedString.Spans.Add(startEndSpan);

            // No ForegroundColor is set here, so the description uses the label's own text color,
            // unlike the accent-colored spans above.
            Span programDescriptionSpan = new Span();
            programDescriptionSpan.Text = "\n" + programInfo.ProgramDescription;
            programDescriptionSpan.FontAttributes = FontAttributes.Bold;
            if (Device.RuntimePlatform == "Android")
            {
                programDescriptionSpan.FontFamily = "gothic.ttf#gothic";
            }

            if (Device.RuntimePlatform == "iOS")
            {
                programDescriptionSpan.FontFamily = "Optima-Regular";
                // On iOS the description drops back to regular weight and shrinks by 4, while
                // Android keeps it bold. On an iOS tablet the net change is +6 after the tablet
                // step.
                programDescriptionSpan.FontAttributes = FontAttributes.None;
                programDescriptionSpan.FontSize = programDescriptionSpan.FontSize - 4;
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                programDescriptionSpan.FontSize = programDescriptionSpan.FontSize + 10;
            }

            programFormattedString.Spans.Add(programDescriptionSpan);

            // Assigned only after every span has been added, so the label receives the complete
            // text at once.
            this.programLabel.FormattedText = programFormattedString;

            // Builds the necessary info for displaying the DJ Information.
            FormattedString djFormattedString = new FormattedString();

            Span djSpan = new Span();
            // The trailing space separates the name from the description, which follows on the
            // same line because its span has no leading newline.
            djSpan.Text = "\n" + programInfo.DjName + " ";
            djSpan.ForegroundColor = Color.FromHex("1896af");
            djSpan.FontAttributes = FontAttributes.Bold;
            // The |= combines Italic with the Bold set on the line above, rather than replacing
            // it.
            djSpan.FontAttributes |= FontAttributes.Italic;
            djSpan.FontSize = djSpan.FontSize + 4;
            if (Device.RuntimePlatform == "Android")
            {
                djSpan.FontFamily = "gothic.ttf#gothic";
            }

            if (Device.RuntimePlatform == "iOS")
            {
                djSpan.FontFamily = "Optima-Regular";
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                djSpan.FontSize = djSpan.FontSize + 10;
            }

            djFormattedString.Spans.Add(djSpan);
            
            Span djDescriptionSpan = new Span();
            // Has no leading newline, so the description continues straight after the DJ name and
            // its trailing space.
            djDescriptionSpan.Text = programInfo.DjDescription;
            djDescriptionSpan.FontAttributes = FontAttributes.Bold;
            if (Device.RuntimePlatform == "Android")
            {
                djDescriptionSpan.FontFamily = "gothic.ttf#gothic";
            }

            if (Device.RuntimePlatform == "iOS")
            {
                djDescriptionSpan.FontFamily = "Optima-Regular";
                djDescriptionSpan.FontAttributes = FontAttributes.None;
                djDescriptionSpan.FontSize = djDescriptionSpan.FontSize - 4;
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                djDescriptionSpan.FontSize = djDescriptionSpan.FontSize + 10;
            }

            djFormattedString.Spans.Add(djDescriptionSpan);

            this.djLabel.FormattedText = djFormattedString;

            // These are independent ifs that each match one Days value. Any other value leaves
            // both images as the XAML set them. The program image is a bundled file name, while
            // the DJ image string is an absolute URL. The implicit string-to-ImageSource
            // conversion therefore loads the DJ image from the network.
            if (day == Days.Saturday)
            {
                this.programImage.Source = "sat.jpg";
                this.djImage.Source = "http://radio-station.example/Images/saturdayDj.jpg";
            }

            if (day == Days.Sunday)
            {
                this.programImage.Source = "sun.jpg";
                this.djImage.Source = "http://radio-station.example/Images/sundayDj.jpg";
            }

            if (day == Days.Monday)
            {
                this.programImage.Source = "mon.jpg";
                this.djImage.Source = "http://radio-station.example/Images/mondayDj.jpg";
            }

            if (day == Days.Tuesday)
            {
                this.programImage.Source = "tue.jpg";
                this.djImage.Source = "http://radio-station.example/Images/tuesdayDj.jpg";
            }

            if (day == Days.Wednesday)
            {
                this.programImage.Source = "wed.jpg";
                this.djImage.Source = "http://radio-station.example/Images/wednesdayDj.jpg";
            }

            if (day == Days.Thursday)
            {
                this.programImage.Source = "thur.jpg";
                this.djImage.Source = "http://radio-station.example/Images/thursdayDj.jpg";
            }

            if (day == Days.Friday)
            {
                this.programImage.Source = "fri.jpg";
                this.djImage.Source = "http://radio-station.example/Images/fridayDj.jpg";
            }
        }
    }
}
