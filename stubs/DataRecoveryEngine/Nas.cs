// Part of the engine stand-in: the NAS commands (Cmd 9, see Program.cs): a TCP probe of the server and the subfolders of a configured folder as its volumes; no SMB.
/*
 9 NAS  Data = base64 protobuf NASCommand (009). The engine writes its answer into the client's map
        (int32 length + protobuf), as for MemMapRecover; the command's own result is in the answer's
        Errcode: 0 done, 1 the address and port don't answer, 2 the share folder, user or password
        don't match.
        Settings (argument "-NASFolder=dir" etc., or appSettings keys in DataRecoveryEngine.exe.config):
          NASFolder    the folder that stands for the share; its subfolders are the volumes.
          NASUser, NASPassword   when both are set, Connect must name them.
   Connect  ServerInfo {Ip, Port, UserName, Password}: connects to Ip:Port over TCP (3 s), then checks
            NASFolder, user and password. Answer: NASCommon.
   Enum     after a Connect: one NASVoume per subfolder of NASFolder, by name (VolumeIndex from 1,
            MountPath = CacheDevPath = the folder, Uuid from the path, sizes of its drive).
            Answer: NASVoumeWrapper {Common, Volumes}.
   Close    forgets the connection. Answer: NASCommon.
   Other NAS commands answer Errcode 1: scans of a volume go through StartScan with its folder.
*/
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace DataRecoveryEngine
{
    public static class Nas
    {
        public const int Ok = 0, AddressFailed = 1, ShareFailed = 2;

        static NASServerInfo _connected;

        /// <summary>
        /// The answer to one NASCommand buffer, ready for the map.
        /// </summary>
        public static byte[] Answer(byte[] data)
        {
            var command = data == null ? null : data.Derialize<NASCommand>();
            switch (command?.Type)
            {
                case NASCommandType.Connect:
                    return Common(Connect(command.ServerInfo)).Serialize();
                case NASCommandType.Enum:
                    var volumes = _connected == null ? null : Enum();
                    return new NASVoumeWrapper { Common = new NASCommon { Errcode = volumes == null ? ShareFailed : Ok }, Volumes = volumes }.Serialize();
                case NASCommandType.Close:
                    _connected = null;
                    return Common(Ok).Serialize();
                default:
                    return Common(AddressFailed).Serialize();
            }
        }

        static int Connect(NASServerInfo server)
        {
            _connected = null;
            if (server == null || !Answers(server.Ip, server.Port))
                return AddressFailed;
            string user = Setting("NASUser"), password = Setting("NASPassword");
            if (!Directory.Exists(Setting("NASFolder") ?? string.Empty) || (user != null && password != null && (server.UserName != user || server.Password != password)))
                return ShareFailed;
            _connected = server;
            return Ok;
        }

        static bool Answers(string ip, int port)
        {
            try
            {
                using (var client = new TcpClient())
                    return client.ConnectAsync(ip, port).Wait(3000) && client.Connected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static List<NASVoume> Enum()
        {
            var folder = Setting("NASFolder");
            if (folder == null || !Directory.Exists(folder))
                return null;
            var drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(folder)));
            return Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.OrdinalIgnoreCase).Select((d, i) => new NASVoume
            {
                VolumeIndex = i + 1,
                SystemType = Volumes.FileSystem(drive.IsReady ? drive.DriveFormat : null),
                CacheDevPath = d,
                MountPath = d,
                Uuid = Volumes.Uuid(d),
                TotalSize = drive.IsReady ? (ulong)drive.TotalSize : 0,
                FreeSize = drive.IsReady ? (ulong)drive.TotalFreeSpace : 0,
            }).ToList();
        }

        static NASCommon Common(int errcode)
        {
            return new NASCommon { Errcode = errcode };
        }

        static string Setting(string key)
        {
            var value = Program.Option(key) ?? ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
