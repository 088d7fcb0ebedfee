/*
 * Builds an ms-its URL that points at a topic page inside the compiled help file in the
 * application's base directory.
 */
namespace App
{
    using System.ComponentModel.Composition;
    using Zallevio.Interfaces;
    using System.IO;

    [Export(typeof(ICHMHelpResolver))]
    class ChmHelpResolver : ICHMHelpResolver
    {
        [ImportingConstructor]
        public ChmHelpResolver()
        {
        }

        public string CHMFile
        {
            get { return Path.Combine(Licensing.AppPaths.BaseDirectory, "GARREVIA.Infrastructure.Applications.chm"); }
        }

        string ICHMHelpResolver.ResolveTopicName(string aTopicName)
        {
            // For topic "Intro" this gives "ms-its:<base directory path>::/Intro.htm", and the
            // topic name goes in unescaped.
            return string.Format("ms-its:{0}::/{1}.htm", CHMFile, aTopicName);
        }
    }
}
