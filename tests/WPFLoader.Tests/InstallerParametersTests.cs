/*
 * Checks how InstallerParameters.ParseParameters turns command-line arguments into install and
 * data folders and installer arguments, and what it reports through MainWindow.MessageToUser. Each
 * test parses into a fresh instance, then reads the flags, the folder getters and the messages
 * collected in MainWindow.Messages; a true return from ParseParameters signals an error.
 */
using System.IO;
using Xunit;

namespace WPFLoader.Tests
{
    public class InstallerParametersTests
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each test, so every test parses into its own
        /// parser.
        /// </summary>
        private readonly InstallerParameters m_Parameters = new InstallerParameters();

        public InstallerParametersTests()
        {
            // Messages is static and shared by all tests, so clearing it keeps one test's messages
            // out of another's Assert.Empty or Assert.Single.
            MainWindow.Messages.Clear();
        }

        [Fact]
        public void ParseParameters_InstallDirectoryWithFlags_SetsFoldersAndInstallerArguments()
        {
            string installDir = Path.Combine(Path.GetTempPath(), "PMM2");

            // The quotes are stripped, the flags match in any case, and the install folder given
            // wins over the /Embedded drive defaults that follow it.
            bool isError = m_Parameters.ParseParameters(new[] { "/InstallDirectory", "\"" + installDir + "\"", "/runpassivemsi", "/EMBEDDED" });

            Assert.False(isError);
            Assert.Empty(MainWindow.Messages);
            Assert.True(m_Parameters.RunPassive);
            Assert.True(m_Parameters.Embedded);
            Assert.StartsWith("/L*vx! ", m_Parameters.GetInstallerArgumentsString());
            Assert.Contains(" /passive EMBEDDED=1", m_Parameters.GetInstallerArgumentsString());

            // A Unix root is a bare "/", which IsValidPath rejects, so the folders given are
            // returned only on Windows.
            if (Path.DirectorySeparatorChar == '\\')
            {
                Assert.Equal(installDir, m_Parameters.GetInstallDirectory());
                Assert.Equal(Path.Combine(Path.GetPathRoot(installDir), "ProgramData\\Dalleno\\PMM2\\"), m_Parameters.GetDataDirectory());
            }
        }

        [Fact]
        public void ParseParameters_EmbeddedAlone_UsesDDriveFolders()
        {
            Assert.False(m_Parameters.ParseParameters(new[] { "/Embedded" }));

            Assert.Equal(InstallerParameters.InstallDir_D, m_Parameters.GetInstallDirectory());
            Assert.Equal(@"D:\ProgramData\Dalleno\PMM2", m_Parameters.GetDataDirectory());
        }

        [Fact]
        public void ParseParameters_UnknownFlagsAndTrailingInstallDirectory_AreIgnored()
        {
            // A trailing /InstallDirectory has no value after it, so it is skipped rather than
            // reported, and the C defaults remain.
            Assert.False(m_Parameters.ParseParameters(new[] { "/Unknown", "value", "/InstallDirectory" }));

            Assert.Empty(MainWindow.Messages);
            Assert.False(m_Parameters.RunPassive);
            Assert.False(m_Parameters.Embedded);
            Assert.Equal(InstallerParameters.InstallDir_C, m_Parameters.GetInstallDirectory());
        }

        /// <summary>
        /// Each row gives the expected message prefix and then the arguments. The first row is a
        /// relative path with no root, and the second holds a null character.
        /// </summary>
        [Theory]
        [InlineData("Issue finding Root Directory.", "/InstallDirectory", "Apps\\PMM2")]
        [InlineData("Issue with startup parameters", "/InstallDirectory", "C:\\Apps\0PMM2")]
        public void ParseParameters_BadInstallDirectory_ReportsErrorToUser(string message, params string[] args)
        {
            Assert.True(m_Parameters.ParseParameters(args));

            Assert.StartsWith(message, Assert.Single(MainWindow.Messages));
            // A rejected install folder leaves the C default in place.
            Assert.Equal(InstallerParameters.InstallDir_C, m_Parameters.GetInstallDirectory());
        }
    }
}
