#!/usr/bin/env bash
# Starts WiFiDock here, on the stand-ins of stubs/ for what a Windows PC and a real dock would give it,
# all on 127.0.0.1: the radio environment (Windows Wi-Fi / Wi-Fi Direct, read by stubs/WinWiFi from
# $WIFIDOCK_RADIO), the dock (stubs/dock: sshd on 127.0.0.1:2222), the USB-sharing program and its
# service (stubs/USBShare, copied beside WiFiDock.exe) and the MLMS service (stubs/MLMSService).
# Builds what is missing or out of date, runs `MONO_IOMAP=all mono WiFiDock.exe` (under xvfb-run when
# DISPLAY is unset) with a private HOME, and stops what it started when the program exits.
# Usage: bash stubs/start-wifidock.sh   (as root: the dock stand-in adds a local account and runs sshd)
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
run=/tmp/wifidock-run                      # radio file, pids and logs of this run
export HOME=/tmp/wifidock-home             # the program's documents folder is $HOME/WiFiDock
export WIFIDOCK_RADIO="$run/radio.env"
app="$root/WiFiDock/bin/Debug/net48"
usb="$root/stubs/USBShare/bin/Debug/net48"
mlms="$root/stubs/MLMSService/bin/Debug/net48"
dock_mac=72:b3:d5:00:00:01

# Builds project $1 when its output $2 is missing or older than a source under the folders $3...
build()
{
    local proj=$1 out=$2; shift 2
    if [ -f "$out" ] && [ -z "$(find "$@" "$root/Directory.Build.props" -newer "$out" \
            \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' -o -path '*/Resources/*' \) \
            -not -path '*/bin/*' -not -path '*/obj/*' 2>/dev/null | head -1)" ]; then
        return 0
    fi
    echo "[INFO] building $proj"
    dotnet build -nologo -v q "$proj" >"$run/build.log" 2>&1 || { cat "$run/build.log"; exit 1; }
}

bash "$root/stubs/stop-wifidock.sh" >/dev/null 2>&1 || true
# What this run starts is stopped when it ends, however it ends. The program runs in a process group
# of its own (with xvfb-run and Xvfb when they are used), so that an interrupted run stops all of it.
app_pid=""
trap '[ -z "$app_pid" ] || kill -- -"$app_pid" 2>/dev/null; bash "$root/stubs/stop-wifidock.sh"' EXIT
trap 'exit 143' TERM INT HUP
mkdir -p "$run" "$HOME/WiFiDock"
chmod 777 "$run"                           # the dock account rewrites the radio file in here
build "$root/WiFiDock/WiFiDock.csproj" "$app/WiFiDock.exe" "$root/WelraRix" "$root/MLMsg" "$root/AlneLia" "$root/SyvaVel" "$root/WiFiDock" "$root/stubs/WinWiFi"
build "$root/stubs/USBShare/USBShare.csproj" "$usb/USBShare.exe" "$root/stubs/USBShare"
build "$root/stubs/MLMSService/MLMSService.csproj" "$mlms/MLMSService.exe" "$root/stubs/MLMSService" "$root/MLMsg"

# The radio environment: one Wi-Fi adapter, the dock (an AP and a Wi-Fi Direct device) and a home router
# that the adapter is on (joined=1) while it has not joined the dock's access point.
cat > "$WIFIDOCK_RADIO" <<EOF
adapter id=6f0c2a3e-1111-2222-3333-444455556666;name=Wi-Fi
network name=DIRECT-Dock0001;mac=$dock_mac;khz=5745000;rssi=-45;phy=Vht;bars=4;direct=1;password=00000000;mbps=866
network name=HomeRouter;mac=10:20:30:40:50:60;khz=5180000;rssi=-60;phy=HT;bars=3;direct=0;password=secret123;mbps=300;joined=1
device name=DIRECT-Dock0001;mac=$dock_mac;pin=00000000;mbps=866
dockip 127.0.0.1
hub 1
EOF
chmod 666 "$WIFIDOCK_RADIO"

# The dock: sshd on 127.0.0.1:2222 (left running when it was running already).
dock_pid=/tmp/wifidock-sshd/sshd.pid
if [ -f "$dock_pid" ] && kill -0 "$(cat "$dock_pid")" 2>/dev/null; then
    dock_was_up=1
else
    dock_was_up=0
fi
bash "$root/stubs/dock/start-dock.sh"
[ "$dock_was_up" = 1 ] || touch "$run/dock.started"
# The state dir is the one the running sshd was given (start-dock.sh writes it into its config).
state=$(sed -n 's/^SetEnv DOCK_STATE=//p' /tmp/wifidock-sshd/sshd_config)
state=${state:-/tmp/wifidock-dock}
rm -f "$state"/*
echo DIRECT-Dock0001 > "$state/ssid"
echo 5745 > "$state/freq"
echo "$dock_mac" > "$state/mac"
echo "$WIFIDOCK_RADIO" > "$state/radio"
chmod -R a+rwX "$state"

# The USB-sharing program beside WiFiDock.exe, the devices the dock shares, and its service process.
cp -f "$usb/USBShare.exe" "$app/"
cat > "$app/USBShare.state" <<EOF
port=32032
device=1-1|046d|c31c|USB Keyboard
device=1-2|046d|c077|USB Optical Mouse
device=2-1|0781|5581|USB Flash Drive
EOF
rm -f "$app/USBShare.pid"
MONO_IOMAP=all mono "$app/USBShare.exe" service >"$run/usbshare.log" 2>&1 &
echo $! > "$run/usbshare.pid"

# The MLMS service.
MONO_IOMAP=all mono "$mlms/MLMSService.exe" >"$run/mlms.log" 2>&1 &
echo $! > "$run/mlms.pid"
for i in $(seq 50); do
    [ -f "$app/USBShare.pid" ] && break
    sleep 0.1
done

# The user's settings: the default file pointed at the dock stand-in.
awk '/^\[/ { s = $0 }
     s == "[Dock]" && /^IP=/ { $0 = "IP=127.0.0.1" }
     s == "[SSH]" && /^Port=/ { $0 = "Port=2222" }
     s == "[SSH]" && /^User=/ { $0 = "User=wifidock" }
     s == "[SSH]" && /^Password=/ { $0 = "Password=wifidock" }
     { print }' "$root/WiFiDock/Resources/Setting.ini" > "$HOME/WiFiDock/Setting.ini"

cd "$app"
echo "[INFO] starting WiFiDock (HOME=$HOME, radio $WIFIDOCK_RADIO)"
if [ -n "${DISPLAY:-}" ]; then
    MONO_IOMAP=all setsid mono WiFiDock.exe &
else
    setsid xvfb-run -a env MONO_IOMAP=all mono WiFiDock.exe &
fi
app_pid=$!
rc=0
wait "$app_pid" || rc=$?
app_pid=""
exit "$rc"
