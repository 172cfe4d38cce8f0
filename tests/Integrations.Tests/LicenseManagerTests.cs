using LicenseNew;

namespace Integrations.Tests;

public class LicenseManagerTests
{
    [Fact]
    public void RecusaLicencaQueNaoDescriptografa()
    {
        Assert.ThrowsAny<Exception>(() => new LicenseManager("QUJDREVGR0hJSktMTU5PUA==", "00001234"));
    }
}
