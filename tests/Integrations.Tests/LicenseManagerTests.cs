using LicenseNew;

namespace Integrations.Tests;

public class LicenseManagerTests
{
    [Theory]
    [InlineData("texto que não é uma licença")]
    [InlineData("QUJDREVGR0hJSktMTU5PUA==")]
    public void RecusaLicencaQueNaoDescriptografa(string conteudo)
    {
        Assert.ThrowsAny<Exception>(() => new LicenseManager(conteudo, "00001234"));
    }
}
