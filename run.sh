#!/bin/bash
# bash run.sh test  : installs what is missing, builds everything, starts the stand-in servers, runs the tests
# bash run.sh start : the same setup, then starts the program (under Xvfb when there is no display)
set -e
cd "$(dirname "$0")"
HOSTS="ggzyjyzx.shandong.gov.cn www.jd.com item.jd.com img14.360buyimg.com helper.example api.helper.example user.helper.example center.helper.example"

setup() {
    local need=""
    for p in mono-complete xvfb chromium xdotool; do dpkg -s $p >/dev/null 2>&1 || need="$need $p"; done
    if [ -n "$need" ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need fonts-noto-cjk >/dev/null
    fi
    for h in $HOSTS; do grep -qE "^127\.0\.0\.1[[:space:]]+$h\$" /etc/hosts || echo "127.0.0.1 $h" >> /etc/hosts; done
    [ -d stubs/Servers/node_modules/jquery ] || npm install --prefix stubs/Servers --no-audit --no-fund --silent
    mkdir -p ~/Desktop ~/Downloads
    dotnet build stubs/Servers -c Release -v q -nologo
    # A test run rewrites the tests' own config (see README), so each build copies it afresh.
    rm -f tests/norlenia.Tests/bin/Debug/net48/norlenia.Tests.dll.config
    dotnet build tests/norlenia.Tests -v q -nologo
}

servers() {
    dotnet stubs/Servers/bin/Release/net10.0/Servers.dll > /tmp/norlenia-servers.log 2>&1 &
    SERVERS=$!
    trap 'kill $SERVERS 2>/dev/null' EXIT
    for i in $(seq 1 60); do
        curl -s -o /dev/null http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/index && return
        sleep 1
    done
    echo "the stand-in servers did not start" >&2; cat /tmp/norlenia-servers.log >&2; exit 1
}

export MONO_IOMAP=all
case "$1" in
    test)
        setup; servers
        xvfb-run -a -s "-screen 0 2560x1600x24" dotnet test tests/norlenia.Tests --no-build -v q -nologo
        ;;
    start)
        setup; servers
        export PATH="$PWD/stubs/bin:$PATH" # explorer.exe, which the contact button starts
        cd bin/Debug/net48
        if [ -z "$DISPLAY" ]; then
            xvfb-run -a -s "-screen 0 2560x1600x24" mono norlenia.exe
        else
            mono norlenia.exe
        fi
        ;;
    *) echo "usage: bash run.sh test|start" >&2; exit 2 ;;
esac
