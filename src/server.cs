/*
 * Runs a UDP listener on a background thread alongside the scene. The thread waits for each
 * datagram, logs it as UTF-8 text and sends a prefixed copy back to the sender, while a coroutine
 * logs a heartbeat. Both loops stop on a shared flag that the quit handler clears before closing
 * the socket.
 */
using System.Collections;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class server : MonoBehaviour
{

    private UdpClient udpServer;
    private Thread serverThread;
    /// <summary>
    /// Shared by the receive thread and the heartbeat coroutine, and cleared only when the
    /// application quits.
    /// </summary>
    private bool isRunning = true;

    void Start()
    {
        // Start the server on port 7860
        udpServer = new UdpClient(7860);
        serverThread = new Thread(new ThreadStart(ServerThread));
        // A background thread does not keep the process alive once the foreground threads end.
        serverThread.IsBackground = true;
        serverThread.Start();

        // Start an IEnumerator coroutine to log server status periodically
        StartCoroutine(LogServerStatus());
    }

    void ServerThread()
    {
        while (isRunning)
        {
            try
            {
                // Receive overwrites this endpoint with the sender's address, so the reply below goes
                // back to whoever sent the datagram.
                var remoteEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 7860);
                // Blocks until a datagram arrives, so the flag is only checked again after a message;
                // closing the socket is what ends this wait.
                byte[] data = udpServer.Receive(ref remoteEndPoint);
                string receivedMessage = Encoding.UTF8.GetString(data);
                Debug.Log($"Received from {remoteEndPoint}: {receivedMessage}");

                // Echo back the message
                string responseMessage = "Message received: " + receivedMessage;
                byte[] responseData = Encoding.UTF8.GetBytes(responseMessage);
                udpServer.Send(responseData, responseData.Length, remoteEndPoint);
            }
            catch (SocketException)
            {
                // Only this datagram is lost; the loop goes on.
            }
        }
    }

    IEnumerator LogServerStatus()
    {
        while (isRunning)
        {
            Debug.Log("UDP Server is running...");
            yield return new WaitForSeconds(5); // Log every 5 seconds
        }
    }

    void OnDestroy()
    {
        OnApplicationQuit();
    }

    void OnApplicationQuit()
    {
        isRunning = false; // Stop the server loop

        // Ensure proper cleanup to prevent crashes
        if (udpServer != null)
        {
            // Releases the port and interrupts the blocked Receive call.
            udpServer.Close();
        }

        if (serverThread != null && serverThread.IsAlive)
        {
            serverThread.Abort(); // Force thread to stop (not always safe)
        }
    }

}
