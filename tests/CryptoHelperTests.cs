/*
 * Checks that text encrypted by one CryptoHelper can be decrypted by another helper built with the
 * same key when it is given the sender's vector. It also checks that each instance gets its own
 * vector and that a different key does not give the text back.
 */
using System.Security.Cryptography;
using lanviNix.Webservice.Tools;

namespace lanviNix.Webservice.Tests;

public class CryptoHelperTests
{
    [Fact]
    public void AnotherInstanceWithTheSameKeyDecryptsWithTheSendersVector()
    {
        var sender = new CryptoHelper("app-key");
        var cipher = sender.Encrypt("jdoe@example.com");

        // The vector travels alongside the cipher text, and an empty cipher decrypts to an empty
        // string.
        Assert.Equal("jdoe@example.com", new CryptoHelper("app-key").Decrypt(cipher, sender.vector));
        Assert.Equal("", new CryptoHelper("app-key").Decrypt("", sender.vector));
        // Two helpers made with the same key still get different vectors.
        Assert.NotEqual(sender.vector, new CryptoHelper("app-key").vector);
    }

    [Fact]
    public void AnotherAppKeyDoesNotGiveTheTextBack()
    {
        var sender = new CryptoHelper("app-key");
        var cipher = sender.Encrypt("jdoe@example.com");
        string? back = null;
        // A wrong key may throw CryptographicException or return garbage; both outcomes pass, and
        // back stays null when it throws.
        try
        {
            back = new CryptoHelper("other-key").Decrypt(cipher, sender.vector);
        }
        catch (CryptographicException)
        {
        }
        Assert.NotEqual("jdoe@example.com", back);
    }
}
