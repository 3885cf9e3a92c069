#!/usr/bin/env bash
# Stops the stand-ins that start-wifidock.sh started for WiFiDock (the USB-sharing service, the MLMS
# service, and the dock's sshd when that run started it), by the pids it recorded in /tmp/wifidock-run.
root=$(cd "$(dirname "$0")/.." && pwd)
run=/tmp/wifidock-run
for name in usbshare mlms; do
    if [ -f "$run/$name.pid" ]; then
        kill "$(cat "$run/$name.pid")" 2>/dev/null && echo "[INFO] $name stand-in stopped"
        rm -f "$run/$name.pid"
    fi
done
rm -f "$root/WiFiDock/bin/Debug/net48/USBShare.pid"
if [ -f "$run/dock.started" ]; then
    bash "$root/stubs/dock/stop-dock.sh"
    rm -f "$run/dock.started"
fi
exit 0
