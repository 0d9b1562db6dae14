// Stand-in for the CALRIBEX.ASF framework's file store: files kept under App_Data/files, served by
// FileStoreHandler at "filestore/{key}/{name}"; artwork and attachments of entities; the media and
// documents that an entity type declares with attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using CALRIBEX.ASF.Model.FileStore;

namespace CALRIBEX.ASF.Model.FileStore
{
    public class FileDropInfo
    {
        public string Key { get; set; }
        public string Url { get; set; }
    }

    /// <summary>A stored file that belongs to an entity (an attachment or an artwork image).</summary>
    public class FileInformation : IEntity
    {
        public Guid ID { get; set; }
        public long Index { get; set; }
        public Guid OwnerID { get; set; }
        public string GroupName { get; set; }
        public string Key { get; set; }
        public string FileName { get; set; }

        [XmlIgnore]
        public string Url => FileStore.GetUrl(Key, FileName);

        public byte[] GetData() => FileStore.Read(Key);
    }

    /// <summary>An entity type that keeps attachments.</summary>
    public interface IAttachmentStore { }

    public static class FileStore
    {
        private static string Folder => System.IO.Path.Combine(Application.DataPath, "files");

        private static string PathOf(string key)
        {
            Guid id;
            if (!Guid.TryParse(key, out id)) throw new FileNotFoundException("No file " + key);
            return System.IO.Path.Combine(Folder, id.ToString("N"));
        }

        internal static string GetUrl(string key, string fileName) => "filestore/" + key + "/" + Uri.EscapeDataString(fileName ?? "file");

        internal static string Write(byte[] data)
        {
            Directory.CreateDirectory(Folder);
            var key = Guid.NewGuid().ToString("N");
            File.WriteAllBytes(PathOf(key), data);
            return key;
        }

        /// <summary>Keeps the data and hands out the URL to download it by.</summary>
        public static FileDropInfo Drop(byte[] data, string fileName)
        {
            var key = Write(data);
            return new FileDropInfo { Key = key, Url = GetUrl(key, fileName) };
        }

        public static byte[] Read(string key) => File.ReadAllBytes(PathOf(key));

        public static bool Exists(string key)
        {
            Guid id;
            return Guid.TryParse(key, out id) && File.Exists(PathOf(key));
        }

        public static void Delete(string key) => File.Delete(PathOf(key));

        public static class ArtworkStore
        {
            public static IEnumerable<FileInformation> Get(Guid owner, string group)
            {
                return EntityStore.Query<FileInformation>().Where(f => f.OwnerID == owner && f.GroupName == group).OrderBy(f => f.Index).ToList();
            }

            public static FileInformation AddArtwork(IEntity owner, string group, string fileName, byte[] data)
            {
                var key = Write(data);
                // The image is known by its key, which its URLs carry.
                var file = new FileInformation { ID = new Guid(key), OwnerID = owner.ID, GroupName = group, FileName = fileName, Key = key };
                EntityHelper.Save(file);
                return file;
            }

            public static void Delete(int index)
            {
                foreach (var file in EntityStore.Query<FileInformation>().Where(f => f.Index == index && f.GroupName != null).ToList())
                {
                    EntityHelper.Delete(file);
                }
            }

            /// <summary>Replaces the image by the part of it at (x, y) of width w and height h.</summary>
            public static void UpdateArtwork(Type type, Guid owner, string group, Guid image, int w, int h, int x, int y)
            {
                var file = EntityStore.Load<FileInformation>(image);
                if (file == null || file.OwnerID != owner) throw new ObjectNotFoundException("No image " + image);
                using (var source = new System.Drawing.Bitmap(new MemoryStream(file.GetData())))
                using (var cut = source.Clone(new System.Drawing.Rectangle(x, y, w, h), source.PixelFormat))
                using (var output = new MemoryStream())
                {
                    cut.Save(output, System.Drawing.Imaging.ImageFormat.Png);
                    File.WriteAllBytes(PathOf(file.Key), output.ToArray());
                }
            }
        }

        public static class AttachmentStore
        {
            public static IEnumerable<FileInformation> Get(Guid owner)
            {
                return EntityStore.Query<FileInformation>().Where(f => f.OwnerID == owner && f.GroupName == null).OrderBy(f => f.FileName).ToList();
            }

            public static FileInformation Add(Guid owner, string name, byte[] data)
            {
                var file = new FileInformation { OwnerID = owner, FileName = name, Key = Write(data) };
                EntityHelper.Save(file);
                return file;
            }

            public static void Delete(Guid owner, Guid file)
            {
                var found = EntityStore.Load<FileInformation>(file);
                if (found != null && found.OwnerID == owner) EntityHelper.Delete(found);
            }

            /// <summary>A zip of all the owner's attachments.</summary>
            public static string GetDownloadAllLink(Guid owner) => "filestore/attachments/" + owner.ToString("N") + ".zip";
        }
    }

    public static class MediaStore
    {
        /// <summary>The property that holds the video of the media group.</summary>
        public static string GetVideoProperty(Type type, string group)
        {
            return type.GetCustomAttributes<AttachedVideo>(true).First(a => a.Name == group).Property;
        }
    }
}

namespace CALRIBEX.ASF.Model
{
    public enum MediaType
    {
        Image,
        Video,
    }

    /// <summary>On an entity type: a group of images.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class AttachedMedia : System.Attribute
    {
        public AttachedMedia(string name) { Name = name; }
        public string Name { get; }
        public virtual MediaType MediaType => MediaType.Image;
    }

    /// <summary>On an entity type: a video, whose address the named property holds.</summary>
    public class AttachedVideo : AttachedMedia
    {
        public AttachedVideo(string name, string property) : base(name) { Property = property; }
        public string Property { get; }
        public override MediaType MediaType => MediaType.Video;
    }

    /// <summary>On an entity type: a document made from the entity by the named method (returns byte[]).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class AttachedDocument : System.Attribute
    {
        public AttachedDocument(int id, string name, string fileName, string method)
        {
            ID = id;
            Name = name;
            FileName = fileName;
            Method = method;
        }

        public int ID { get; }
        public string Name { get; }
        public string FileName { get; }
        public string Method { get; }
        public string GroupName { get; set; }

        public byte[] Render(object instance) => (byte[])instance.GetType().GetMethod(Method).Invoke(instance, null);
    }

    /// <summary>Addresses of an image in its sizes.</summary>
    public class MediaInformation
    {
        private readonly FileInformation _file;

        internal MediaInformation(FileInformation file) { _file = file; }

        public bool HasImage => _file != null;
        public long Index => _file?.Index ?? 0;
        public Guid ID => _file?.ID ?? Guid.Empty;
        public string Original => _file?.Url;
        public string Optimized => GetAlternateSizeByWidth(800);
        public string GetAlternateSize(int width, int height) => _file == null ? null : $"{_file.Url}?w={width}&h={height}";
        public string GetAlternateSizeByWidth(int width) => _file == null ? null : $"{_file.Url}?w={width}";
    }

    public static partial class EntityHelper
    {
        public const string DefaultMediaGroup = "Default";

        public static IEnumerable<MediaInformation> GetArtworkUrlInfo(IEntity entity, string group)
        {
            return FileStore.FileStore.ArtworkStore.Get(entity.ID, group).Select(f => new MediaInformation(f)).ToList();
        }

        /// <summary>The first image of the entity's default group; HasImage is false when it has none.</summary>
        public static MediaInformation GetDefaultArtworkUrlInfo(this IEntity entity)
        {
            return new MediaInformation(FileStore.FileStore.ArtworkStore.Get(entity.ID, DefaultMediaGroup).FirstOrDefault());
        }

        public static string GetVideoUrlInfo(IEntity entity, string group)
        {
            return (string)entity.GetType().GetProperty(FileStore.MediaStore.GetVideoProperty(entity.GetType(), group)).GetValue(entity);
        }
    }
}
