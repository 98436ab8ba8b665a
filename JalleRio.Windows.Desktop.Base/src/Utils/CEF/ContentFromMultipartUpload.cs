namespace JalleRio.Windows.Desktop.Utils.CEF
{
    using System;
    using Xilium.CefGlue;
    using JalleRio.Windows.Common.Utils;
    using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;

    public class ContentFromMultipartUpload : IContentFromMultipartUpload
    {
        private readonly byte[] NewLine = new byte[] { 13, 10 };
        private readonly byte[] PartContentDelimiter = new byte[] { 13, 10, 13, 10 };
        private readonly byte[] FileNameSet = new byte[] { 102, 105, 108, 101, 110, 97, 109, 101, 61, 34 }; // "filename=\""

        public ContentFromMultipartUpload()
        {
        }

        /// <summary>
        /// Gets the file content
        /// </summary>
        /// <param name="postData">
        /// The content from HTTP POST.
        /// </param>
        /// <returns>
        /// The relevant file content. Or null if not a file was uploaded in the multipart form data POST request (all other cases).
        /// </returns>
        public byte[] Get(CefPostData postData)
        {
            try
            {
                // Null post data, and any exception while parsing, give null.
                if (postData == null)
                {
                    return null;
                }

                var postDataContent = postData.GetPostDataContent();

                // It looks like the first boundary doesn't start with a line break like all the other boundaries
                // {13, 10}   \r\n
                var firstBoundaryMinus2 = postDataContent.FindFirst(NewLine, 0);
                // The bytes before the first line break form the opening boundary line.
                var firstBoundaryWithoutLineBreakPrefix = new byte[firstBoundaryMinus2];
                Buffer.BlockCopy(postDataContent, 0, firstBoundaryWithoutLineBreakPrefix, 0, firstBoundaryMinus2);

                // Later boundaries are preceded by a line break, so it is prepended. This way the
                // match also drops the line break that ends the file content.
                var firstBoundary = new byte[NewLine.Length + firstBoundaryWithoutLineBreakPrefix.Length];
                Buffer.BlockCopy(NewLine, 0, firstBoundary, 0, NewLine.Length);
                Buffer.BlockCopy(firstBoundaryWithoutLineBreakPrefix, 0, firstBoundary, NewLine.Length, firstBoundaryWithoutLineBreakPrefix.Length);

                // Find the file name header, defining a HTTP header item.
                var fileNameHeader = postDataContent.FindFirst(FileNameSet, 0);

                // The following bytes are: "\r\n\r\n", it means that this is where the actual file content starts.
                var offset = postDataContent.FindFirst(PartContentDelimiter, fileNameHeader) + PartContentDelimiter.Length;

                // The next item starts with this boundary
                var nextBoundary = postDataContent.FindFirst(firstBoundary, offset);

                // The file content lies between the blank line after the filename header and the
                // next boundary, and is taken only when the boundary comes after that start.
                if (offset > -1 && nextBoundary > -1 && nextBoundary > offset)
                {
                    // For example, offset 150 and next boundary 1174 give 1024 bytes.
                    var result = new byte[nextBoundary - offset];
                    Buffer.BlockCopy(postDataContent, offset, result, 0, result.Length);
                    return result;
                }
            }
            catch
            {
            }

            // Everything else: nothing found.
            return null;
        }
    }
}
