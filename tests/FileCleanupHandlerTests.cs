/*
 * Checks that DeleteWhenAccessibleAsync keeps trying to delete a locked file until the lock is
 * released, gives up and leaves the file when the lock outlasts its retries, and completes quietly
 * for a file that no longer exists.
 */
namespace lanviNix.Webservice.Tests;

public class FileCleanupHandlerTests
{
    [Fact]
    public async Task AFileHeldOpenIsDeletedOnceReleased()
    {
        var path = Path.GetTempFileName();
        var held = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
        // The lock is dropped after 300 ms, while the handler is still retrying with the arguments
        // 100 and 20.
        _ = Task.Delay(300).ContinueWith(_ => held.Dispose());

        await FileCleanupHandler.DeleteWhenAccessibleAsync(new FileInfo(path), 100, 20);

        Assert.False(File.Exists(path));
    }

    [Fact]
    public async Task AFileHeldPastTheRetriesOrMissingIsLeftAlone()
    {
        var path = Path.GetTempFileName();
        using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
        {
            // With the arguments 10 and 2, the handler stops before the using block releases the
            // lock.
            await FileCleanupHandler.DeleteWhenAccessibleAsync(new FileInfo(path), 10, 2);
        }
        Assert.True(File.Exists(path));
        File.Delete(path);

        // The file is already gone, so the test passes as long as this call does not throw.
        await FileCleanupHandler.DeleteWhenAccessibleAsync(new FileInfo(path));
    }
}
