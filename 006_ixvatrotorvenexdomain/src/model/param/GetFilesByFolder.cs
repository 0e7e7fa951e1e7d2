/*
 * Carries the values for fetching the files of one folder, with a nested order type holding the
 * sort key as text.
 */
namespace ixvatro.torvenex.domain.model.param
{
    public class GetFilesByFolder
    {
        public long entId { get; set; }
        public long userId { get; set; }
        public string fileType { get; set; }
        public order order { get; set; }
        public long folderId { get; set; }
    }

    public class order
    {
        public string orderBy { get; set; }
    }
}
