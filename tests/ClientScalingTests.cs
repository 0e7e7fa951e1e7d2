using System.Drawing;
using ixvatro.torvenex.winform;
using ixvatro.torvenex.winform.Frm;
using Xunit;

/// <summary>
/// The client's forms were designed at SimSun's 6x12 (AutoScaleMode.Font); code sets sizes after load in the
/// same units, so the forms must keep their designed size under Mono's wider fallback font as on Windows.
/// </summary>
[Collection("DomainCache")]
public class ClientScalingTests
{
    [Fact]
    public void FormsKeepTheirDesignedSize()
    {
        ClientFormsTests.OnUiThread(() =>
        {
            using (var setup = new FrmSetupIP(false)) Assert.Equal(new Size(360, 170), setup.ClientSize);
            using (var menu = new FrmUserMenu(0, 0)) Assert.Equal(new Size(284, 210), menu.ClientSize);
        });
    }
}
