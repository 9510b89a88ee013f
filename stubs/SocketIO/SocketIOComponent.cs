// Replacement of the Unity Socket.IO asset, not the asset: the members that src/Player.cs calls,
// handing the connection on to SocketIOClient (Socket.IO over WebSocket).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using SocketIOClient;
using SocketIOClient.Common;
using UnityEngine;

namespace SocketIO
{
    public class SocketIOEvent
    {
        public string name;
        public JSONObject data;

        public SocketIOEvent(string name, JSONObject data)
        {
            this.name = name;
            this.data = data;
        }
    }

    public class SocketIOComponent : MonoBehaviour
    {
        // The game server's address.
        public string url = "http://127.0.0.1:3000";

        // Seconds between two tries to connect while the server is down.
        public float reconnectDelay = 1;

        readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new();
        readonly ConcurrentQueue<SocketIOEvent> arrived = new();
        readonly CancellationTokenSource closing = new();
        SocketIOClient.SocketIO socket;

        public void On(string ev, Action<SocketIOEvent> callback)
        {
            if (!handlers.TryGetValue(ev, out var list))
                handlers[ev] = list = new();
            list.Add(callback);
        }

        public void Emit(string ev) => Send(ev, Array.Empty<object>());

        public void Emit(string ev, JSONObject data) => Send(ev, new object[] { data.node });

        // Dropped while not connected.
        void Send(string ev, object[] data)
        {
            var connected = socket;
            if (connected is { Connected: true })
                connected.EmitAsync(ev, data).ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }

        void Start() => Task.Run(KeepConnected);

        // Events come on the network's threads: they wait here for the frame loop.
        void Update()
        {
            while (arrived.TryDequeue(out var e))
            {
                if (!handlers.TryGetValue(e.name, out var list))
                    continue;
                foreach (var handler in list.ToArray())
                {
                    try
                    {
                        handler(e);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }
        }

        void OnDestroy()
        {
            closing.Cancel();
            socket?.Dispose();
        }

        void Arrive(string ev, JsonNode data) => arrived.Enqueue(new SocketIOEvent(ev, new JSONObject(data)));

        // "open" on each connect, "close" on each disconnect, "error" on each failed try or error.
        async Task KeepConnected()
        {
            while (!closing.IsCancellationRequested)
            {
                var client = new SocketIOClient.SocketIO(new Uri(url), new SocketIOOptions { Reconnection = false, Transport = TransportProtocol.WebSocket });
                var closed = new TaskCompletionSource();
                client.OnAny((ev, context) =>
                {
                    Arrive(ev, context.GetValue<JsonNode>(0));
                    return Task.CompletedTask;
                });
                client.OnError += (_, message) => Arrive("error", message);
                client.OnDisconnected += (_, reason) =>
                {
                    Arrive("close", reason);
                    closed.TrySetResult();
                };
                try
                {
                    await client.ConnectAsync(closing.Token);
                    socket = client;
                    Arrive("open", null);
                    await closed.Task.WaitAsync(closing.Token);
                    socket = null;
                }
                catch (Exception e)
                {
                    Arrive("error", e.Message);
                }
                client.Dispose();
                await Task.Delay(TimeSpan.FromSeconds(reconnectDelay)).WaitAsync(closing.Token).ContinueWith(_ => { });
            }
        }
    }
}
