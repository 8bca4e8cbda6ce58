using System.Linq;
using System.Xml;
using NLog.Config;
using NLog.Targets;
using PMM2.WPF.LocalizationResources;
using Xunit;

namespace PMM2.WPF.Tests
{
    /// <summary>
    /// Logger.Initialize loads the embedded NLog.config and moves the targets it names; LogHelper
    /// writes through the logger names. (Logger itself holds the WPF App, which Mono cannot load.)
    /// </summary>
    public class LoggingConfigTests
    {
        [Fact]
        public void EmbeddedConfigRoutesEachLoggerToTheFileTargetLoggerMoves()
        {
            var assembly = typeof(ReturningLanguageResx).Assembly;
            var config = new XmlLoggingConfiguration(XmlReader.Create(assembly.GetManifestResourceStream("PMM2.WPF.Logging.NLog.config")));

            foreach (var (logger, target) in new[] { ("Pmm2Log", "PMM2LogFile"), ("Pmm2DriverLog", "PMM2DriverLogFile") })
            {
                Assert.IsType<FileTarget>(config.FindTargetByName(target));
                Assert.Contains(config.LoggingRules, rule => rule.NameMatches(logger) && rule.Targets.Any(t => t.Name == target));
            }
        }
    }
}
