using System.Collections.Generic;
using System.IO;
using System.Linq;
using HostShare.Model;

namespace CCIndex
{
    public partial class PageIndex
    {
        public PageIndex(MainWindow mainWindow) : this()
        {
        }

        /// <summary>
        /// Pairs the camera with its photos: under its name, one entry per direction (正, 前, 后,
        /// 左, 右) holding the photos of the strip folders of that direction, and the camera in the
        /// built-in list.
        /// </summary>
        private void GetPariCamera()
        {
            if (_mCameraSetting == null || _mDirPhotoList == null) return;
            string camName = string.IsNullOrEmpty(_mCameraSetting.ModelName) ? "相机" : _mCameraSetting.ModelName;
            var directions = new[] { "zheng", "qian", "hou", "zuo", "you" };
            _mCameraSetting.DirCameraData[camName] = directions.Select(dir => new CameraSetting
            {
                CamName = dir,
                ImgFiles = _mDirPhotoList.Where(p => Labels.CameraPhotoDir(Path.Combine(p.Key, "x.jpg")) == dir)
                    .SelectMany(p => p.Value.Select(f => f.FilePath)).ToList()
            }).ToList();
            if (_mCameraSetting.DirCameraData["内置"].All(c => c.CamName != camName))
                _mCameraSetting.DirCameraData["内置"].Add(new CameraSetting { CamName = camName });
        }
    }
}
