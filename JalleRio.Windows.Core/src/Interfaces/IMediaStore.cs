/*
 * MEF-exported media storage contract covering library paths, file names, deletion, adding files
 * or bytes, loading, existence checks and per-entity paths. Every member takes a Lid except
 * GetCachedFilePath, and AddLocalMediaBytes is the only async member.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IMediaStore
    {
        string GetMediaLibraryPath(Lid lid);

        IEnumerable<string> GetMediaFileNames(Lid lid);

        void DeleteMediaFiles(Lid lid, IEnumerable<string> mediaFiles);

        string AddLocalMediaFile(Lid lid, string sourceMediaFilePath, MediaEntity localMediaEntity);

        Task<string> AddLocalMediaBytes(Lid lid, byte[] imageContent, MediaEntity localMediaEntity);

        byte[] LoadIfDownloadedMedia(Lid lid, MediaEntity mediaEntity);

        bool IsMediaExists(Lid lid, MediaEntity mediaEntity);

        /// <summary>
        /// Unlike its siblings, this member takes the entity first and the Lid second.
        /// </summary>
        void CacheMediaEntity(MediaEntity mediaEntity, Lid lid);

        string GetCachedFilePath(MediaEntity mediaEntity);

        string GetMediaEntityFilePath(Lid lid, MediaEntity mediaEntity, string tempFolderName);
    }
}
